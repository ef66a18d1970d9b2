/*
 * Two values, None = 1 and New = 2; 0 matches no member.
 */
namespace IxriRia.ComLib
{
    public enum PropertyTreeListDefaultValue
    {        
        None = 1,
        New = 2
    }
}
