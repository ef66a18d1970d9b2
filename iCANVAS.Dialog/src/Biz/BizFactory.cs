using System;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace iCANVAS.Dialog.Biz
{
    /// <summary>
    /// ICanvas8 Service Factory 
    /// </summary>
    public static class BizFactory
    {
        //제품 모듈
        public const string MTXRPTY = "MTXRPTY";
        public const string UN_KNOWN_MODULE = "UnKnown";

        /// <summary>
        /// ICanvasService 구하기
        /// </summary>
        /// <returns></returns>
        public static BizObject getBizObject()
        {
            return getBizObject(DialogSetting.RepositoryDbType);
        }

        /// <summary>
        /// ICanvasService 구하기
        /// </summary>
        /// <returns></returns>
        public static BizObject getBizObject(enDBType dbtype)
        {
            // The ODBC/OleDB/Devart and version spellings are the same enDBType values as the
            // product they belong to, so one case stands for each product.
            switch (dbtype)
            {
                case enDBType.MSSQL: //MSSQL
                case enDBType.SQLLite: //SQLLITE
                case enDBType.OLEDB:
                    return new BizObject();
                case enDBType.Oracle:
                    return new BizObject();
                case enDBType.IBM_DB:
                    return new BizObject();
                case enDBType.Infomix:
                    return new BizObject();
            }

            return new BizObject();
        }

        /// <summary>
        /// 해당 확장자에 해당하는 모듈 코드를 구한다.
        /// </summary>
        /// <remarks></remarks>
        public static string getModuleCode(string fileName)
        {
            try
            {
                string oFileExt = fileName.Substring(fileName.LastIndexOf('.'));


                switch (oFileExt.ToLower())
                {
                    // Window
                    case ".mtw":
                        return "MW";
                    case ".mtm":
                    case ".mtmz":
                        return "M0";
                    case ".mtv":
                        return "MV";
                    case ".mtsd":
                        return "SD";
                    case ".mtx":
                    case ".mtz":
                    case ".mtzb":
                    case ".xls":
                    case ".xlsx":
                    case ".xlsb":
                    case ".xlsm":
                        return "D0";
                    case ".mts":
                        return "ST";
                    case ".mwf":
                        return "MF";

                    default:
                        return UN_KNOWN_MODULE;
                }
            }
            catch
            {
                return UN_KNOWN_MODULE;
            }
        }

        /// <summary>
        /// 해독한  문자열값을 반환
        /// </summary>
        /// <param name="value">원본 문자열 값</param>
        public static string getDecrypt(string value)
        {
            return MTXEncoder.Decrypt(enEncodeType.mtw, value).Trim();
        }


        /// <summary>
        /// 암호화된 문자열값을 반환
        /// </summary>
        /// <param name="value">원본 문자열값</param>
        public static string getEncrypt(string value)
        {
            return MTXEncoder.Encrypt(enEncodeType.mtw, value).Trim();
        }

    }
}
