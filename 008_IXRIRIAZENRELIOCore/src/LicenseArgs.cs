/*
 * Parses a license reply string, split on '!', into a status, an optional fail code, an info text
 * and an expiry date, and works out the days left from that date. The first field picks the case,
 * and later fields are read by position. Failures are logged through MTXTrace instead of thrown,
 * so a caller may get an object with only some of its properties set.
 */
using System;

namespace IXRIRIA.ZENRELIO.Core
{
    public class LicenseArgs
    {
        #region [Field]
        public enLicenseStatus Status { get; set; } 
        public string FailCode { get; set; }
        public string LicenseInfo { get; set; }        
        public DateTime ExpireDate { get; set; }
        #endregion

        #region [Property]
        /// <summary>
        /// TimeSpan.Days truncates toward zero, so an expiry 36 hours ahead gives 1, and a past
        /// expiry gives a negative count. An unset ExpireDate gives a large negative value, and any
        /// exception is logged and 0 returned.
        /// </summary>
        public int RemainDays
        {
            get
            {
                int nDay = 0;

                try
                {
                    nDay = (ExpireDate - DateTime.Now).Days;
                }
                catch (Exception e)
                {
                    Util.MTXTrace.WriteLog("i-MATRIX", Util.MTXTrace.enDebugType.ERR, e.ToString());
                }

                return nDay;
            }
        }
        #endregion

        #region [Constructor]
        public LicenseArgs(string value)
        {
            // TRIAL    : 트라이얼
            // FAIL     : 만료
            // FAILCODE : 라이센스 인스톨 실패

            try
            {
                // A short string with too few fields, a bad date or a null value throws. The outer
                // catch logs it and keeps whatever properties were already set.
                string[] items = value.Split('!');

                // A first field that matches no case leaves every property at its default.
                switch (items[0])
                {
                    case "TRIAL":

                        Status = enLicenseStatus.licTrial;
                        LicenseInfo = items[1];

                        ExpireDate = new DateTime();
                        ExpireDate = DateTime.ParseExact(LicenseInfo, "yyyyMMdd", null);

                        break;

                    case "FAIL":

                        Status = enLicenseStatus.licExpired;
                        LicenseInfo = items[1];

                        break;

                    case "FAILCODE":

                        FailCode = items[1];
                        // LicenseInfo keeps everything after the first '!', so
                        // "FAILCODE!ERR03006!x" gives FailCode "ERR03006" and LicenseInfo
                        // "ERR03006!x".
                        LicenseInfo = value.Substring(value.IndexOf('!') + 1);

                        // A fail code that is not listed leaves Status at its default value.
                        switch (FailCode)
                        {
                            case "ERR02022":
                                Status = enLicenseStatus.licOverCount;  // 동시사용 허용자수 초과
                                break;

                            case "ERR03004":
                                {
                                    try
                                    {
                                        // Status is set before the date parse, so it stays
                                        // licExpired even when the inner parse fails and is
                                        // logged.
                                        Status = enLicenseStatus.licExpired;

                                        ExpireDate = new DateTime();
                                        ExpireDate = DateTime.ParseExact(items[1], "yyyyMMdd", null);
                                    }
                                    catch (Exception e)
                                    {
                                        Util.MTXTrace.WriteLog("i-MATRIX", Util.MTXTrace.enDebugType.ERR, e.ToString());
                                    }
                                }
                                break;
                            case "ERR03006":
                                Status = enLicenseStatus.licInvalid;    // 라이센스 코드가 유효하지 않는 경우
                                break;
                            case "ERR03007":
                                Status = enLicenseStatus.licNone;
                                break;
                            case "ERR03009":
                                Status = enLicenseStatus.licIllegal;    // 접속한 IP 주소는 유효하지 않은 경우로 등록되지 않은 IP주소
                                break;
                        }
                        break;

                    case "SUCCESS":

                        Status = enLicenseStatus.licRegistered;
                        // A success reply carries its yyyyMMdd expiry date in the fourth field,
                        // not the second.
                        LicenseInfo = items[3];

                         ExpireDate = new DateTime();
                        ExpireDate = DateTime.ParseExact(LicenseInfo, "yyyyMMdd", null);

                        break;
                }
            }
            catch (Exception e)
            {
                Util.MTXTrace.WriteLog("i-MATRIX", Util.MTXTrace.enDebugType.ERR, e.ToString());
            }
        }
        #endregion
    }
}
