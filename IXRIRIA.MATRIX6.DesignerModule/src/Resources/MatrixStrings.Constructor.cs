/*
 * Gives the partial MatrixStrings class an empty public parameterless constructor.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Resources{
    public partial class MatrixStrings{
        public MatrixStrings(){
        }
    }
}
