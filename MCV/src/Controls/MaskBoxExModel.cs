using System.Xml.Serialization;

namespace MCV.Controls
{
    /// <summary>
    /// The masked input the designer and the version 1 sheets create.
    /// </summary>
    [XmlType]
    public class MaskBoxExModel : MaskBoxModel
    {
    }
}
