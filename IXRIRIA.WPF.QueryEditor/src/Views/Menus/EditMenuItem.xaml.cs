/*
 * Serves as the Edit menu's view-side front for an EditViewModel that the XAML declares in this
 * control's resources under the key "viewModel". The constructor loads that resource and registers
 * the view model with PartnerViewModelManager. After that, language changes, status refreshes,
 * command properties and the public editor actions are all handed straight to the view model.
 * BindingKeyGesture attaches the view model's commands as keyboard shortcuts to the element that
 * EditorManager picks for a window, so the shortcuts work without opening the menu. Members look
 * up the resource on every call, so the menu keeps no state of its own.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;

using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using IXRIRIA.WPF.QueryEditor.Views;


namespace IXRIRIA.WPF.QueryEditor.Views.Menus
{
    /// <summary>
    /// EditMenuItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditMenuItem : MenuItem ,ILanguageControl,IKeyGestureControl ,IStatusRefreshControl
    {
        /// <summary>
        /// Passes the dictionary to the view model. The as cast gives null if the "viewModel"
        /// resource is missing or of another type, and the call then throws NullReferenceException;
        /// every other forwarding member behaves the same way.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as EditViewModel).SetLanguage(langDict);
        }

        /// <summary>
        /// Uses the application's main window as the default key target.
        /// Application.Current.MainWindow must already be set when this is called.
        /// </summary>
        public void BindingKeyGesture()
        {
            BindingKeyGesture(Application.Current.MainWindow); 
        }

        public void BindingKeyGesture(Window window)
        {
            // EditorManager decides which element inside the window receives the bindings, so
            // shortcuts follow that element's focus scope rather than the menu's.
            UIElement keyEventTarget = EditorManager.Instance.GetKeyEventTarget(window); 
            
            // Each call appends new KeyBinding objects and replaces none, so calling
            // BindingKeyGesture twice for the same target registers every shortcut twice.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).UndoEditorCommand, new KeyGesture(Key.Z, ModifierKeys.Control)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).RedoEditorCommand, new KeyGesture(Key.Y, ModifierKeys.Control)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).CutEditorCommand, new KeyGesture(Key.X, ModifierKeys.Control)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).CopyEditorCommand, new KeyGesture(Key.C, ModifierKeys.Control)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).PasteEditorCommand, new KeyGesture(Key.V, ModifierKeys.Control)));
            // Delete and F3 (below) use no modifier, so these bindings fire on the bare key
            // whenever the target element sees it.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).DeleteEditorCommand, new KeyGesture(Key.Delete)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).SearchEditorCommand, new KeyGesture(Key.F, ModifierKeys.Control)));
            // Ctrl+U and Ctrl+Shift+U (next line) differ only by Shift, which keeps them separate
            // gestures for SmallEditorCommand and BigEditorCommand.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).SmallEditorCommand, new KeyGesture(Key.U, ModifierKeys.Control)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).BigEditorCommand, new KeyGesture(Key.U, ModifierKeys.Control | ModifierKeys.Shift)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).NextFindEditorCommand, new KeyGesture(Key.F3)));
            // Ctrl+OemMinus goes to PillarsAddEditorCommand and Ctrl+Shift+OemMinus to
            // PillarsDelEditorCommand, again separated only by Shift.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).PillarsAddEditorCommand, new KeyGesture(Key.OemMinus, ModifierKeys.Control)));
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as EditViewModel).PillarsDelEditorCommand, new KeyGesture(Key.OemMinus, ModifierKeys.Control | ModifierKeys.Shift)));
        }

        /// <summary>
        /// Asks the view model to re-evaluate its commands' enabled state. QueryEditorMainMenu
        /// calls this on every item when the mouse enters the menu.
        /// </summary>
        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as EditViewModel).RefreshCommandStatus();
        }
        

        public EditMenuItem()
        {
            // InitializeComponent must run first, because it loads the XAML resources; before it,
            // the "viewModel" lookup on the next line would yield null.
            InitializeComponent();

            // Registers the resource-held view model with the shared PartnerViewModelManager so
            // other parts of the editor can reach it.
            PartnerViewModelManager.Instance.AddViewModelList((Resources["viewModel"] as EditViewModel));
        }

        /// <summary>
        /// Exposes the view model's command so outside code can bind to it or execute it without
        /// knowing the EditViewModel; the properties below follow the same pattern.
        /// </summary>
        public ICommand UndoEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).UndoEditorCommand;
            }
        }

        public ICommand RedoEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).RedoEditorCommand;
            }
        }

        public ICommand CopyEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).CopyEditorCommand;
            }
        }
        public ICommand CutEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).CutEditorCommand;
            }
        }
        public ICommand PasteEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).PasteEditorCommand;
            }
        }
        public ICommand DeleteEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).DeleteEditorCommand;
            }
        }
        public ICommand AllSelectEditorCommand
        {
            get
            {
                return (Resources["viewModel"] as EditViewModel).AllSelectEditorCommand;
            }
        }
        
        /// <summary>
        /// Forwards to the view model's TreeDiagramEditor.
        /// </summary>
        public void TreeDiagram()
        {
            (Resources["viewModel"] as EditViewModel).TreeDiagramEditor();
        }

        /// <summary>
        /// Resets the view model's IsCheckTreeDiagram flag to false by writing it directly; nothing
        /// else is triggered here.
        /// </summary>
        public void InitTreeDiagram()
        {
            (Resources["viewModel"] as EditViewModel).IsCheckTreeDiagram = false;
        }

        /// <summary>
        /// 되돌리기
        /// </summary>
        public void UndoEditor()
        {
            (Resources["viewModel"] as EditViewModel).UndoEditor();
        }
        /// <summary>
        /// 다시하기
        /// </summary>
        public void RedoEditor()
        {
            (Resources["viewModel"] as EditViewModel).RedoEditor();
        }
        /// <summary>
        /// 잘라내기
        /// </summary>
        public void CutEditor()
        {
            (Resources["viewModel"] as EditViewModel).CutEditor();
        }
        /// <summary>
        /// 복사
        /// </summary>
        public void CopyEditor()
        {
            (Resources["viewModel"] as EditViewModel).CopyEditor();
        }
        /// <summary>
        /// 붙여넣기
        /// </summary>
        public void PasteEditor()
        {
            (Resources["viewModel"] as EditViewModel).PasteEditor();
        }
        /// <summary>
        /// 삭제
        /// </summary>
        public void DeleteEditor()
        {
            (Resources["viewModel"] as EditViewModel).DeleteEditor();
        }

        /// <summary>
        /// 찾기
        /// </summary>
        public void SearchEditor()
        {
            (Resources["viewModel"] as EditViewModel).SearchEditor();
        }
        /// <summary>
        /// 작게하기
        /// </summary>
        public void SmallEditor()
        {
            (Resources["viewModel"] as EditViewModel).SmallEditor();
        }
        /// <summary>
        /// 크게하기
        /// </summary>
        public void BigEditor()
        {
            (Resources["viewModel"] as EditViewModel).BigEditor();
        }
        /// <summary>
        /// 다음찾기
        /// </summary>
        public void NextFindEditor()
        {
            (Resources["viewModel"] as EditViewModel).NextFindEditor();
        }
        
        /// <summary>
        /// 열추가
        /// </summary>
        public void PillarsAddEditor()
        {
            (Resources["viewModel"] as EditViewModel).PillarsAddEditor();
        }
        /// <summary>
        /// 열삭제
        /// </summary>
        public void PillarsDelEditor()
        {
            (Resources["viewModel"] as EditViewModel).PillarsDelEditor();
        }

        #region Events

        private void PreviewMouseDownOnMenuItem(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Has the EventHandler signature so it can be subscribed to an event. It ignores sender
        /// and e and only asks the view model to refresh the undo/redo status.
        /// </summary>
        public void RefreshToolBarStatusForUnRedo(object sender, System.EventArgs e)
        {
            (Resources["viewModel"] as EditViewModel).RefreshToolBarStatusForUnRedo();
        }
        #endregion
    }
}
