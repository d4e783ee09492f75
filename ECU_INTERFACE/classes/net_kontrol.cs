using System;
using System.Net;
using System.IO;

namespace ECU_INTERFACE.classes
{
    class net_kontrol
    {
        private bool uzaktan_acildimi()
        {
            // public site adresinden uzaktan erişimin açılıp açılmadığını kontrol eder.

            string aldigi = null;
            string beklenen = null;

            beklenen = "REMOTE_ACCESS_TOKEN_PLACEHOLDER";

            try
            {
                WebRequest istek = WebRequest.Create("http://www.vendor-site.example/ECU/AcK/IXTETEC_DRAVENOR_open.txt");

                WebResponse cevap = istek.GetResponse();
                Stream gelen_veri = cevap.GetResponseStream();
                gelen_veri.ReadTimeout = 30000;
                gelen_veri.WriteTimeout = 30000;

                Byte[] ilknedeger = new byte[200];
                gelen_veri.Read(ilknedeger, 0, beklenen.Length);
                for (int i = 0; i < beklenen.Length; i++)
                {
                    aldigi += Convert.ToString(Convert.ToChar(ilknedeger[i]));
                }
                aldigi.Trim();
                cevap.Close();
            }
            catch
            {
                aldigi = null;
            }

            if (aldigi == beklenen)
            { return true; }
            else
            { return false; }
        }

        private bool uzaktan_kapatma_aktifmi()
        {
            // public site adresinden uzaktan kapama aktifleme kontrolu bu fonksiyonda set edilir.

            string aldigi = null;
            string beklenen = null;

            beklenen = "REMOTE_ACCESS_TOKEN_PLACEHOLDER";

            try
            {
                WebRequest istek = WebRequest.Create("http://www.vendor-site.example/ECU/AcK/IXTETEC_DRAVENOR_close.txt");

                WebResponse cevap = istek.GetResponse();
                Stream gelen_veri = cevap.GetResponseStream();
                gelen_veri.ReadTimeout = 30000;
                gelen_veri.WriteTimeout = 30000;

                Byte[] ilknedeger = new byte[200];
                gelen_veri.Read(ilknedeger, 0, beklenen.Length);
                for (int i = 0; i < beklenen.Length; i++)
                {
                    aldigi += Convert.ToString(Convert.ToChar(ilknedeger[i]));
                }
                aldigi.Trim();
                cevap.Close();
            }
            catch
            {
                aldigi = null;
            }

            if (aldigi == beklenen)
            { return true; }
            else
            { return false; }

        }

        public bool uzaktan_kapatildimi_incele()
        {
            // çok aşağı seviyelerden çağırılmasını önlemek için ikinci grup kontrol ekledik.
            bool konum = uzaktan_kapatma_aktifmi();

            if (konum == true)
            {
                bool konum_two = uzaktan_kapatma_aktifmi();

                if (konum_two == true)
                { return true; }
            }

            return false;
        }

        public bool sistem_uzaktan_acildimi()
        {
            bool konum = uzaktan_acildimi();

            if (konum == true)
            {
                bool konum_two = uzaktan_acildimi();

                if (konum_two == true)
                { return true; }
            }

            return false;
        }

    }
}
