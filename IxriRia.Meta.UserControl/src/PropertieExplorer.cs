using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// The designer's property panel: shows the entity (or entities) the explorers hand it.
    /// </summary>
    public class PropertieExplorer : PropertyGrid
    {
        public void SetPropertieProvider(IBaseEntity entity)
        {
            SelectedObject = entity;
        }

        public void SetPropertieProvider(List<IBaseEntity> entities)
        {
            SelectedObjects = entities.ToArray();
        }
    }
}
