/*
 * Enumerates the three loader value types: string, number and date-time.
 */
namespace iCanvasDesigner.Models.DataLoader
{
    public enum enDataType
    {
        String,

        Number,

        DateTime
    }
}
