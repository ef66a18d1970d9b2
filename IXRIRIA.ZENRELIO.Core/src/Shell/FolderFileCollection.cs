/*
 * A named list of FolderFileItem, used as the root type of the history XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    public class FolderFileCollection : List<FolderFileItem>
    {
        public FolderFileCollection()
            : base()
        {
        }
    }
}
