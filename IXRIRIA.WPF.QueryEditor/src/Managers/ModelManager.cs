using System;
using System.Collections.Generic;
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Managers
{
    /// <summary>
    /// One model per type, shared by the view models of a menu and its toolbar (e.g. FileModel).
    /// </summary>
    public class ModelManager : ISingletonManager<ModelManager>
    {
        private static readonly ModelManager instance = new ModelManager();
        private readonly Dictionary<Type, IModel> models = new Dictionary<Type, IModel>();

        private ModelManager()
        {
        }

        public static ModelManager Instance
        {
            get { return instance; }
        }

        ModelManager ISingletonManager<ModelManager>.Instance
        {
            get { return instance; }
        }

        public IModel GetModel(Type type)
        {
            IModel model;
            if (!models.TryGetValue(type, out model))
            {
                model = (IModel)Activator.CreateInstance(type);
                models[type] = model;
            }
            return model;
        }
    }
}
