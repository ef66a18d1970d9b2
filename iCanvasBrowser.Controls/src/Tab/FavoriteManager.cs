/*
 * Builds a tree of favorites from the current user's Favorites special folder. getFavoriteList
 * creates a Root item and, when the folder path resolves to an existing directory, hands it to
 * getSubFavoriteList. That method walks the tree recursively, adding one child per subdirectory
 * (filled by recursion) and then one per .url file. Any exception is swallowed, so callers always
 * get a root, possibly empty or only partly filled.
 */
using System;
using System.IO;

namespace iCanvasBrowser.Controls.Tab
{
    public class FavoriteManager
    {
        public FavoriteItem getFavoriteList()
        {
            FavoriteItem item = new FavoriteItem();
            item.FavoriteURLType = enFavoriteURLType.Root;

            // A failure partway through the walk, such as a directory that cannot be read, keeps
            // the children added before it.
            try
            {
                string favoritePath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                if (!String.IsNullOrEmpty(favoritePath))
                {
                    DirectoryInfo directory = new DirectoryInfo(favoritePath);
                    if (directory != null && directory.Exists)
                    {
                        getSubFavoriteList(item, directory);
                    }
                }
            }
            catch (Exception)
            {
            }

            return item;
        }

        private void getSubFavoriteList(FavoriteItem parent, DirectoryInfo directory)
        {
            FavoriteItem item = null;
            DirectoryInfo[] subDirectories = directory.GetDirectories();
            if (subDirectories != null)
            {
                // Subdirectories are added before files, so folders come first in each Childrens
                // list.
                foreach (DirectoryInfo subDirectory in subDirectories)
                {
                    item = new FavoriteItem(subDirectory.Name);
                    parent.Childrens.Add(item);
                    getSubFavoriteList(item, subDirectory);
                }
            }

            FileInfo[] files = directory.GetFiles();
            if (files != null && files.Length > 0)
            {
                foreach (FileInfo urlFile in files)
                {
                    // The extension is lower-cased before comparing, so ".URL" and ".Url" files
                    // are included too; all other files are skipped.
                    if (urlFile.Extension != null && urlFile.Extension.ToLower().Equals(".url"))
                    {
                        item = new FavoriteItem(urlFile);
                        parent.Childrens.Add(item);
                    }
                }
            }
        }
    }
}
