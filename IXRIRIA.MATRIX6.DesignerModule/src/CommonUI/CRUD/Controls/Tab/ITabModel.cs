/*
 * Declares a tab model that creates and deletes ITabPage items, tracks the active page and raises
 * events on creation, deletion and activation changes. Each page exposes a caption, WPF content,
 * an activation state and flags that gate deleting and renaming.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls.Tab
{
    public interface ITabModel
    {
        ITabPage CreateTab();
        void DeleteTab( ITabPage tab );

        // 에벤트
        event EventHandler<OnTabPageEventArgs> OnTabPageCreated;
        event EventHandler<OnTabPageEventArgs> OnTabPageDeleted;
        event EventHandler<OnTabPageEventArgs> OnActiveTabChanged;
        
        ITabPage ActiveTab { set; get; }
        List<ITabPage> TabPages { set; get; }
        bool CanCreateTab { get; }
    }

    public interface ITabPage : INotifyPropertyChanged
    {
        string Caption { set; get; }
        FrameworkElement Content { get; set; }
        bool IsActivated { get; }

        bool CanDelete { get; }
        bool CanEditName { get; }
    }
}
