/*
 * Represents one entry of a favorites tree: either a folder that holds child entries or a link
 * read from a key=value text file. The folder constructor names the entry and starts an empty
 * child list. The file constructor takes the file name, minus its last four characters, as the
 * entry's name. It then scans the file line by line for url and iconfile values.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace iCanvasBrowser.Controls.Tab
{
    public class FavoriteItem
    {
        /// <summary>
        /// 菜单名称
        /// </summary>
        private string mName;

        /// <summary>
        /// URL
        /// </summary>
        private string mURL;

        /// <summary>
        /// Icon存储文件
        /// </summary>
        private string mIconFile;

        /// <summary>
        /// 菜单类型
        /// </summary>
        private enFavoriteURLType mFavoriteType;

         /// <summary>
         /// Child entries; the default and folder constructors create an empty list, while the file
         /// constructor leaves it null.
         /// </summary>
         private  List<FavoriteItem> mChildrens;

        /// <summary>
        /// 初始化构造
        /// </summary>
        public FavoriteItem()
        {
            Childrens = new List<FavoriteItem>();
        }
        /// <summary>
        /// 根据文件夹的名称创建菜单对象
        /// </summary>
        /// <param name="folderName"></param>
        public FavoriteItem(string folderName)
        {
            Name = folderName;
            FavoriteURLType = enFavoriteURLType.Folder;
            Childrens = new List<FavoriteItem>();
        }

        /// <summary>
        /// 根据文件的数据流创建菜单
        /// </summary>
        /// <param name="_file"></param>
        public FavoriteItem(FileInfo _file)
        {
            // Drops the last four characters of the file name; for example, "News.url" gives
            // "News".
            Name = _file.Name.Substring(0, _file.Name.Length - 4);
            FavoriteURLType = enFavoriteURLType.Link;
            if (_file != null && _file.Exists)
            {
                StreamReader reader = _file.OpenText();
                try
                {
                    String line = "";
                    while ((line = reader.ReadLine()) != null)
                    {
                        String[] keyValues = line.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (keyValues.Length < 2)
                        {
                            continue;
                        }
                        // Keys match case-insensitively. If a key repeats, the last value read
                        // wins, and any other keys are ignored.
                        if (keyValues[0].ToLower().Equals("url"))
                        {
                            URL = keyValues[1];
                        }
                        else if (keyValues[0].ToLower().Equals("iconfile"))
                        {
                            IconFile = keyValues[1];
                        }
                    }
                }
                finally
                {
                    // Disposed in finally so the file handle is released even when reading throws.
                    reader.Dispose();
                }
            }
        }
        /// <summary>
        /// 获取或设置名称
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// 获取或设置URL值
        /// </summary>
        public string URL
        {
            get
            {
                return mURL;
            }
            set
            {
                mURL = value;
            }
        }

        /// <summary>
        /// 获取或设置图标值
        /// </summary>
        public string IconFile
        {
            get
            {
                return mIconFile;
            }
            set
            {
                mIconFile = value;
            }
        }

        /// <summary>
        /// 获取收藏对象的类型
        /// </summary>
        public enFavoriteURLType FavoriteURLType
        {
            get
            {
                return mFavoriteType;
            }
            set
            {
                mFavoriteType = value;
            }
        }

        /// <summary>
        /// 获取子对象集合
        /// </summary>
        public List<FavoriteItem> Childrens
        {
            get
            {
                return mChildrens;
            }
            set
            {
                mChildrens = value;
            }
        }
    }
}
