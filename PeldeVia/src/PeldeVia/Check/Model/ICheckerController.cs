/*
 * Contract for a check task: a category, a recoverable flag, and the Check and Recover operations.
 */
using System.Windows.Forms;
using System.ComponentModel;
using IXRIRIA.Trace;

namespace PeldeVia.Check.Model
{
    interface ICheckerController
    {
        enCheckCategory Category
        {
            get;
            set;
        }
        bool IsRecoverable
        {
            get;
            set;
        }
        void Check();
        void Recover();
    }
}
