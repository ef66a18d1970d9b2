/*
 * Holds the user-facing message and label strings shared by the whole updater, chosen by language
 * code. Setting LanguageCode stores the code and calls SetLanguage, which assigns the message
 * properties from one of three fixed sets: Korean, Japanese or English. The static constructor
 * only stores ko and never calls SetLanguage. The message properties therefore stay null until
 * LanguageCode is set or SetLanguage is called.
 */
using System;

namespace IXRIRIA.ZENRELIO.BIUpdate.Resource
{
    public static class UPStrings
    {
        public static string LanguageCode 
        {
            get { return _languageCode; }
            // Assigning the same code again still reassigns all the strings.
            set { _languageCode = value; 
                  SetLanguage(_languageCode);
            }
        }

        static UPStrings()
        {
            _languageCode = "ko";
        }

        private static string _languageCode;

        /// <summary>
        /// The public setters let other code override a single string, but the next SetLanguage
        /// call overwrites it again.
        /// </summary>
        public static string msgVersionCheck { get; set; }
        public static string msgVersionRead { get; set; }
        public static string msgUsedAppCheck { get; set; }
        public static string msgUsedAppQuit { get; set; }
        public static string msgCancel { get; set; }
        public static string msgConfirmUsedAppQuit { get; set; }
        public static string msgFileDownload { get; set; }
        public static string msgFileInstall { get; set; }        
        public static string msgComplete { get; set; }
        public static string msgClose { get; set; }
        public static string errVersionRead { get; set; }
        public static string msgError { get; set; }

        public static string lblDetail { get; set; }        
        public static string lblUninstall { get; set; }        
        public static string msgUninstallConfirm { get; set; }        
        public static string msgUninstalling { get; set; }        
        public static string msgUninstalled { get; set; }
        public static string msgTempfolderwarn { get; set; }
        public static string lblCancel { get; set; }

        /// <summary>
        /// Matching ignores case through ToLower, so KO and ko pick the same set. A null code
        /// throws NullReferenceException. Any other code, such as en or ja, falls to the English
        /// set. Calling this directly changes the strings but leaves LanguageCode as it was.
        /// </summary>
        public static void SetLanguage(string languageCode)
        {
            switch (languageCode.ToLower())
            {
                case "ko":
                    msgVersionCheck = "버전 정보 확인중입니다...";
                    msgVersionRead = "버전정보 분석중 입니다...";
                    msgUsedAppCheck = "사용중인 프로그램 확인중 입니다...";
                    msgUsedAppQuit = "사용중인 프로그램 종료중 입니다...";
                    // {0} marks a value inserted later: the name of the running step here, and a
                    // number of seconds in msgClose.
                    msgCancel = "{0} 이(가) 취소 되었습니다.";
                    msgConfirmUsedAppQuit = "사용중인 아래 프로그램을 종료 한 후 {0} 를 진행 하시겠습니까?";
                    msgFileDownload = "{0} 파일 다운로드 중..";
                    msgFileInstall = "{0} 파일 설치중..";
                    errVersionRead = "버전 정보를 읽을 수 없습니다.";
                    msgComplete = "완료되었습니다.";
                    msgClose = "이메세지는 {0}초 후에 자동으로 사라집니다.";
                    msgError = "{0} 중 오류가 발생하였습니다.";

                    lblDetail = "자세히";
                    lblUninstall = "프로그램 제거";
                    msgUninstallConfirm = "삭제하시겠습니까?";
                    msgUninstalling = "제거중 입니다.";
                    msgUninstalled = "제거 되었습니다.";

                    lblCancel = "Cancel";
                    break;
                case "jp":
                    msgVersionCheck = "バージョン情報を確認しています。";
                    msgVersionRead = "バージョン情報を分析しています。";
                    msgUsedAppCheck = "使用中のプログラムを確認しています。";
                    msgUsedAppQuit = "使用中のプログラムを終了しています。";
                    msgCancel = "{0}をキャンセルしました。";
                    msgConfirmUsedAppQuit = "使用中の下記プログラムを終了してから{0}を続けますか？";
                    msgFileDownload = "{0}ファイルをダウンロードしています。";
                    msgFileInstall = "{0}ファイルをインストールしています。";
                    errVersionRead = "バージョン情報が確認できません。";
                    msgComplete = "完了しました。";
                    msgClose = "このメッセージは、{0}秒後に自動消滅します。";
                    msgError = "{0}中、エラーが発生しました。";

                    lblDetail = "詳細";
                    lblUninstall = "アンインストール";
                    msgUninstallConfirm = "アンインストールしますか？";
                    msgUninstalling = "アンインストール中";
                    msgUninstalled = "削除が完了しました。";

                    lblCancel = "キャンセル";
                    break;
                // English is the fallback for every code other than ko and jp.
                default:
                    msgVersionCheck = "Version Checking...";
                    msgVersionRead = "Analyzing...";
                    msgUsedAppCheck = "Application check...";
                    msgUsedAppQuit = "Application ...";                    
                    msgCancel = "{0} is canceled.";
                    msgConfirmUsedAppQuit = "For stable {0} to stop the application being used.\n Do you want to continue?";
                    msgFileDownload = "{0} downloading..";
                    msgFileInstall = "{0} install..";
                    errVersionRead = "Unable to read version information.";
                    msgComplete = "Completed.";
                    msgClose = "This message will disappear automatically after {0} seconds";
                    msgError = "The error occurred during {0}.";

                    lblDetail = "Details";
                    lblUninstall = "Uninstall";
                    msgUninstallConfirm = "Are you sure you want to uninstall?";
                    msgUninstalling = "Uninstalling";
                    msgUninstalled = "Removed.";

                    lblCancel = "Cancel";
                    break;
            }
        }
    }
}
