using System;

namespace iCANVAS.Dialog
{
    /// <summary>
    /// TreeView에 보여질 Folder 종류
    /// </summary>
    public enum enFolderNameSpace
    {
        /// <summary>
        /// 그리드에서 리포지토리 안 폴더로만 보여지도록 (1)
        /// </summary>
        nsRepository = 1,
        /// <summary>
        /// 로컬과 MyDocument의 Enum 값 : 바이너리를 고려해서 64부터 시작 
        /// 그리드에서 로컬디스크처럼 보이도록 (64)
        /// </summary>
        nsLocalMyComputer = 64,   
        /// <summary>
        /// 그리드에서 마이도큐먼스 안의 폴더로(256) 보여지도록
        /// </summary>
        nsRepositoryMydocument = 256,   
        // The spellings the designer (036) uses.
        Report = nsRepository,
        File = nsLocalMyComputer,
        Private = nsRepositoryMydocument,
        
    }
}
