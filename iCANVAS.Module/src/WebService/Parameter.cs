/*
 * Pairs a name with a string value; the two-argument constructor sets them in that order.
 */
namespace iCANVAS.Module.WebService
{
    public class Parameter
    {
        
        public Parameter()
        {

        }

        public Parameter(string nm, string vl)
        {
            Name = nm;
            Value = vl;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
