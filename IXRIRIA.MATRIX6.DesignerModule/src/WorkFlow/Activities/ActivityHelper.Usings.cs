using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Activities.XamlIntegration;
using System.Activities.Statements;
using System.Windows;
using System.Activities.Presentation.PropertyEditing;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Activities.Presentation.Toolbox;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.MATRIX6.DesignerModule.Helper;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
}
