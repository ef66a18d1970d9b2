// The native MATRIX core client's DataLoader coclass (folder, department and group trees), written as a
// managed class: only the settings its callers hand it.
namespace MatrixCoreLib
{
    public interface IDataLoader
    {
        Connection ActiveConnection { get; set; }
        string userCode { get; set; }
        int DebugLevel { get; set; }
        string LogfilePath { get; set; }
        bool DisplayAlert { get; set; }
    }

    public class DataLoaderClass : DataLoader
    {
        public Connection ActiveConnection { get; set; }
        public string userCode { get; set; }
        public int DebugLevel { get; set; }
        public string LogfilePath { get; set; }
        public bool DisplayAlert { get; set; }
    }
}
