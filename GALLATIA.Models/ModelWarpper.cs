/*
 * Pairs a status value with a model value in one generic object; the static ModelWarpper class's
 * Create methods build it without naming the wrapper type.
 */
namespace GALLATIA.Models
{
    public class ModelWarpper<TStatus, TModel>
    {
        public ModelWarpper(TStatus status, TModel model)
        {
            Status = status;
            Model = model;
        }

        /// <summary>
        /// Leaves Status and Model at their type defaults, such as null or zero.
        /// </summary>
        public ModelWarpper()
        {


        }

        public TStatus Status { get; set; }

        public TModel Model { get; set; }
    }
    public static class ModelWarpper
    {
        public static ModelWarpper<TStatus, TModel> Create<TStatus, TModel>(TStatus status, TModel model)
        {
            return new ModelWarpper<TStatus, TModel>(status, model);
        }


        /// <summary>
        /// Type arguments must be written out here, since no parameters exist to infer them from.
        /// </summary>
        public static ModelWarpper<TStatus, TModel> Create<TStatus, TModel>()
        {
            return new ModelWarpper<TStatus, TModel>();
        }
    }

}
