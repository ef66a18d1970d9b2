/*
 * Mutable struct for one template. ListViewItem is a reference type, so copies of the struct share
 * the same item.
 */
using System;
using System.Windows.Forms;

namespace IxriRia.ComLib
{
    public struct TemplateInfo
    {
        public String name;
        public int imageIndex;
        public String title;
        public String comments;
        public String filePath;
        public ListViewItem listViewItem;
    }
}
