/*
 * Turns folder codes from the repository folder table into display paths and ancestor trees. The
 * shared instance from getInstance holds that table, loaded once by getFolderList, and a cache of
 * paths already built. getFolderPath and getUsingAllFolders need the table loaded first; without
 * it they give an empty string or an empty collection. Both walk from a folder up through
 * PARENT_FOLDER_CODE, finding each row with binsearch, which needs the rows sorted by FOLDER_CODE.
 * HierarchyFolderItem is the tree node that getUsingAllFolders links together.
 */
using System;
using System.Data;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Config;
using IxriRia.Meta.Localize;
using IxriRia.Meta.UserControl;
using IxriRia.Meta.Util;

namespace IxriRia.Meta.UserControl
{
	/// <summary>
	/// 폴더 경로를 얻어내는 도우미 클래스
	/// </summary>
	public class FolderHierarchyHelper
	{
		#region 생성자
        /// <summary>
        /// Created on the first getInstance call and kept for all later calls, so the loaded table
        /// and the path cache are shared by every caller.
        /// </summary>
        private static FolderHierarchyHelper mfolderHelper = null;

        public static FolderHierarchyHelper getInstance()
        {
            if (mfolderHelper == null) 
			{
				mfolderHelper = new FolderHierarchyHelper();
				// The path cache is created here, so getFolderPath can call ContainsKey on it
				// without a null check.
				mfolderHelper.FolderHierarchyList = new BaseItemCollection(); 
			}
			return mfolderHelper;
		}
		#endregion 생성자
		
		~FolderHierarchyHelper()
		{
			mFolderList = null;
			FolderHierarchyList = null; 
		}	
		#region 폴더 리스트
		/// <summary>
		/// True once a load has succeeded. getFolderList uses it to skip later loads.
		/// </summary>
		public bool HasFolders
		{
			get
			{
				return !(mFolderList == null);
			}
		}
		private DataTable mFolderList = null;
		#endregion 폴더 리스트

		#region 폴더 해쉬 리스트
		/// <summary>
		/// 폴더 해쉬 리스트
		/// </summary>
		public BaseItemCollection FolderHierarchyList
		{
			get { return mFolderHierarchyList; }
			set { mFolderHierarchyList = value; }
		}
		private BaseItemCollection mFolderHierarchyList;
		#endregion 폴더 해쉬 리스트

		#region 폴더 리스트 읽기(오버로드)메서드
		/// <summary>
		/// 폴더 리스트 읽기(오버로드)메서드
		/// </summary>
		public void getFolderList(BaseGlobal global)
		{
			#region 이벤트 처리
			// The table is read only once. After a failed load the field stays null, so the next
			// call asks the server again.
			if(HasFolders) return;
			ReturnPacket result = null;

			// 폴더 리스트 읽기
			result = IxriRia.Meta.Biz.BizFactory.GetBizObject(global).GetRepositoryFolders(global);

			// A server error hides the progress bar and shows the message, and the old table is
			// left unchanged.
			if (!string.IsNullOrEmpty(result.ErrorMessage))
			{
				global.ProgressBar.HideProgressBar();
				MsgBox.Error(global.ReourceHelper.GetString("ERROR_MSG_SERVER"), result.ErrorMessage, null);
				result = null;
				
				return;
			}
			
			mFolderList = result.ReturnDataTable;
			#endregion 이벤트 처리
			result = null;
		}
		#endregion 폴더 리스트 읽기(오버로드)메서드
        #region 폴더 경로 구하기
        /// <summary>
        /// 폴더 경로 구하기(키 기준)
        /// </summary>
        /// <param name="folderKey">키</param>
        /// <param name="delimiter">구분자</param>
        /// <returns></returns>
        public string getFolderPath(string folderKey, string delimiter)
        {
            try
            {
                // The cache is looked up before the table is checked, so paths built earlier still
                // resolve.
                if (FolderHierarchyList.ContainsKey(folderKey)) return FolderHierarchyList[folderKey].Name;

                // This empty result is not cached.
                if (mFolderList == null || mFolderList.Rows.Count == 0) return "";

                BaseItemCollection tempFolders = new BaseItemCollection();

                string childKey = folderKey;
                int index;
                bool endFlag = false;

                do
                {
                    // If a code comes up again, the parent chain has a loop, and the walk stops
                    // with the names gathered so far.
                    if (tempFolders.ContainsKey(childKey))
                        break;
                    else
                        index = binsearch(childKey, 0, mFolderList.Rows.Count - 1);

                    if (index >= 0)
                    {
                        // 폴더 리스트에서 FOLDER_CODE 를 검색을 하고
                        // 해당 Index를 return  받아서 FOLDER_NAME 와 . PARENT_FOLDER_CODE 를 받는다
                        tempFolders.Add(childKey, mFolderList.Rows[index]["FOLDER_NAME"].ToString());

                        // PARENT_FOLDER_CODE  이용해  다시 반복문을 실행 한다. 
                        childKey = mFolderList.Rows[index]["PARENT_FOLDER_CODE"].ToString();
                    }
                    else
                    {
                        // The walk ends at the first code not found in the table, such as the
                        // parent code of a top-level folder.
                        endFlag = true;
                    }
                }
                while (!endFlag);

                // tempFolders 의 역순으로 폴더 전체 경로를 만들어 return 해준다
                string path = "";
                // tempFolders holds names from the leaf up. Reading it backwards puts the root
                // first. For example, C under B under A, with delimiter "/", collects [C, B, A]
                // and builds "A/B/C".
                for (int i = tempFolders.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(path))
                        path += tempFolders[i].Name;
                    else
                        path += delimiter + tempFolders[i].Name;
                }

                tempFolders = null;
                // Stored under folderKey, so later calls for this key return it at once.
                FolderHierarchyList.Add(folderKey, path);

                return path;
            }
            catch (Exception)
            {
                // Any failure during the walk or the cache insert gives an empty path, and nothing
                // is cached.
                return string.Empty;
            }
        }
		#endregion 폴더 경로 구하기

		#region 사용 중인 폴더의 상위 폴더까지 포함한 계층 목록 구하기
		/// <summary>
		/// Gives every listed folder plus all its ancestors, each code added once, with Parent and
		/// Childrens links set so that shared ancestors join the branches into one tree.
		/// </summary>
		public BaseItemCollection getUsingAllFolders(BaseItemCollection folders)
		{
			BaseItemCollection	resultList = new BaseItemCollection();

			try
			{
				HierarchyFolderItem temp = null,
                    child = null;

                // For each folder, child is the node found one level lower, so the first node of
                // each walk gets no parent link from below.
                foreach (BaseItem folder in folders)
                {
                    temp = null;
                    child = null;
                    int index;
                    // Caps each upward walk at 257 nodes, so a loop in the parent codes cannot run
                    // forever.
                    int maxDepth = 256; // 최대 256단계까지
                    string childKey = folder.Id;

                    do
                    {
                        index = binsearch(childKey, 0, mFolderList.Rows.Count - 1);

                        if (index >= 0)
                        {
                            temp = new HierarchyFolderItem(Convert.ToString(mFolderList.Rows[index]["FOLDER_CODE"]),
                                                           Convert.ToString(mFolderList.Rows[index]["PARENT_FOLDER_CODE"]),
                                                           Convert.ToString(mFolderList.Rows[index]["FOLDER_NAME"]));

                            if (!resultList.ContainsKey(temp.Id))
                            {
                                resultList.Add(temp);
                            }
                            else
                            {
                                // A node already added by another walk is reused, so branches that
                                // meet share one ancestor object and its Childrens list.
                                temp = resultList[temp.Id] as HierarchyFolderItem;
                            }

                            if (child != null)
                            {
                                child.Parent = temp;
                                // Childrens is created only when a first child is attached, so
                                // leaf nodes keep null.
                                if (temp.Childrens == null)
                                {
                                    temp.Childrens = new BaseItemCollection();
                                }

                                // Guards against adding the same child twice when two listed
                                // folders share a path.
                                if (!temp.Childrens.ContainsKey(child.Id))
                                {
                                    temp.Childrens.Add(child);
                                }
                            }

                            childKey = temp.ParentKey;
                            child = temp;

                            maxDepth--; // 루프(병렬폴더) 방지 최대 개수를 낮춰준다.
                            if (maxDepth < 0)
                            {
                                // 루프(병렬폴더)라면 중단한다.
                                break;
                            }
                        }
                        else
                        {
                            // 경로 상 폴더가 삭제되어 있는 경우이므로 중단한다.
                            break;
                        }
                    }
                    while (true);
                }
			}
			catch (Exception)
			{
			}

			// If the table was never loaded, reading its Rows throws, the empty catch swallows it,
			// and the result holds whatever was built so far.
			return resultList;
		}
		#endregion 사용 중인 폴더의 상위 폴더까지 포함한 계층 목록 구하기

		#region 폴더 이진 검색(폴더 리스트)
		/// <summary>
		/// 폴더 이진 검색(폴더 리스트)
		/// </summary>
		/// <param name="childKey"></param>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		int binsearch(string childKey, int left, int right)
		{
			// Returns -1 for a missing or empty table, which both callers treat as "not found" and
			// end their walk.
			if (mFolderList == null || mFolderList.Rows.Count == 0) return -1;
			
			// Clamps right to the last row, so an out-of-range bound cannot index past the table.
			if(mFolderList.Rows.Count <= right) right = mFolderList.Rows.Count - 1;
			
			while (left <= right)
			{
				int middle = (left + right)/2;

				if(mFolderList.Rows.Count <= middle) return -1;
				if(middle<0) return -1;

				// Uses string.CompareTo, which compares by the current culture. The rows must
				// already be sorted the same way, or codes that exist can be missed.
				int result = Convert.ToString(mFolderList.Rows[middle]["FOLDER_CODE"]).CompareTo(childKey);
				if(result == 0)
				{
					return middle; 
				}
				else if(result > 0)
				{
					right = middle - 1; 
				}
				else
				{
					left = middle + 1; 
				}
			} 

			return -1;
		}
		#endregion 폴더 이진 검색(폴더 리스트)
    }

    /// <summary>
    /// A tree node for getUsingAllFolders. ParentKey holds the raw parent code, and Parent holds
    /// the linked node once it has been found.
    /// </summary>
    public class HierarchyFolderItem : BaseItem
    {
        public HierarchyFolderItem(string key, string parentKey, string name)
            : base(key, name)
        {
            ParentKey = parentKey;
        }
        public string ParentKey
        {
            get { return mParentKey; }
            set { mParentKey = value; }
        }
        string mParentKey = null;

        public HierarchyFolderItem Parent
        {
            get { return mParent; } 
            set { mParent = value; }
        }
        HierarchyFolderItem mParent = null;

        public BaseItemCollection Childrens
        {
            get { return mChildrens; }
            set { mChildrens = value; }
        }
        BaseItemCollection mChildrens = null;

        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
        object mTag = null;
    }
}
