/*
 * Pairs a template name and type with a pack resource path to its image, which is chosen in the
 * constructor.
 */
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    public  class TemplateModel
    {
        public string Name { get; set; }
        public string Image { get; set; }
        public enTemplate TemplateType { get; set; }

        public TemplateModel(string name, enTemplate type)
        {
            Name = name;
            TemplateType = type;

            //Default Path
            string path = @"/IXRIRIA.MATRIX6.DesignerModule;component/Resources/Images/";
            // Only the three listed types get an image, so any other value leaves Image null. For
            // example, tmpOLAP yields the path ending in olap.png.
            switch (TemplateType)
	        {
                case enTemplate.tmpEmpty:
                    Image = path + "emptybook.png";
                    break;
                case enTemplate.tmpOLAP:
                    Image = path + "olap.png";
                    break;
                case enTemplate.tmpReport:
                    Image = path + "report.png";
                    break;
	        }

       }
    }
}
