using System.Xml.Serialization;

namespace IxriRia.Meta.Const
{
    /// <summary>
    /// The designer's language. 017 spells it KO/EN/JA/ZH/VI/NONE, 013 Korean/Japan/China/Vietnamese/English and
    /// 015 Japanese/Chinese: the other spellings are aliases, left out of the config XML.
    /// </summary>
    public enum CultureLocale
    {
        NONE = 0,
        KO = 1,
        EN = 2,
        JA = 3,
        ZH = 4,
        VI = 5,
        [XmlIgnore] Korean = KO,
        [XmlIgnore] English = EN,
        [XmlIgnore] Japanese = JA,
        [XmlIgnore] Japan = JA,
        [XmlIgnore] Chinese = ZH,
        [XmlIgnore] China = ZH,
        [XmlIgnore] Vietnamese = VI,
    }
}
