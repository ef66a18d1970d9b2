/*
 * Declares two UI contracts: one holds, refreshes and activates an Execute definition, and one
 * supplies the data columns of a packet.
 */
using System.Collections.Generic;

using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    public interface IBatchUI
    {
        Execute ExecuteInfo { get; set; }
        Execute UpdateExecute();
        void SetActivate(bool active);
    }

    public interface IPacketColumnListSupport
    {
        List<System.Data.DataColumn> getPacketColumns();
    }

}
