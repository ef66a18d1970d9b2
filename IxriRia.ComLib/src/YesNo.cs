/*
 * Yes = 1 and No = 2, so default(YesNo), which is 0, is neither.
 */
namespace IxriRia.ComLib
{
    public enum YesNo
    {
        Yes = 1, No = 2
    }
}
