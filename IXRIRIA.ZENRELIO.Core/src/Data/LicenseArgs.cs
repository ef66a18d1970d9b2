/*
 * Parses a '!'-separated license reply into a status, an expiry date, remaining days, and either
 * license info or a fail code. The first field picks the case, and the later fields are read by
 * position. Any failure, such as a missing field or a date not in yyyyMMdd form, is logged, and
 * the properties set so far are kept. An unrecognised first field sets nothing.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// Data라이센스 상태 클래스
    /// </summary>
    public class LicenseArgs
    {
        public enLicenseStatus Status { get; set; }
        public string FailCode { get; set; }
        public string LicenseInfo { get; set; }
        public DateTime ExpireDate { get; set; }
        public Int32 RemainDays { get; set; }


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="value"></param>
        public LicenseArgs(string value)
        {
            try
            {
                // A null value throws here, and the outer catch only logs it.
                string[] words = value.Split(new char[1] { '!' });

                switch (words[0])
                {
                    case "TRIAL":
                        Status = enLicenseStatus.licTrial;
                        LicenseInfo = words[1];

                        ExpireDate = new DateTime();
                        // The second field is the expiry date, so "TRIAL!<yyyyMMdd>!45" gives that
                        // date and RemainDays 45.
                        ExpireDate = DateTime.ParseExact(LicenseInfo, "yyyyMMdd", null);

                        // Without a third field, RemainDays stays 0.
                        if (words.Length > 2)
                            RemainDays = Convert.ToInt32(words[2]);
                        break;
                    case "FAIL":
                        Status = enLicenseStatus.licExpired;
                        LicenseInfo = words[1];
                        break;
                    case "FAILCODE": // (*) 라이센스 Failcode 형식일 경우
                        FailCode = words[1];
                        // Keeps everything after the first '!', fail code included, so
                        // "FAILCODE!ERR02022!x" gives "ERR02022!x".
                        LicenseInfo = value.Substring(value.IndexOf('!') + 1);

                        // A fail code not listed here sets FailCode and LicenseInfo but leaves
                        // Status at its default.
                        switch (FailCode)
                        {
                            case "ERR02022":
                                Status = enLicenseStatus.licOverCount;
                                break;
                            case "ERR03004":
                                // A parse failure is caught here and does not reach the outer
                                // catch; Status is already licExpired by then.
                                try
                                {
                                    Status = enLicenseStatus.licExpired;

                                    ExpireDate = new DateTime();
                                    ExpireDate = DateTime.ParseExact(words[1], "yyyyMMdd", null);
                                }
                                catch (Exception e)
                                {
                                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
                                }
                                break;
                            case "ERR03006":
                                Status = enLicenseStatus.licInvalid;
                                break;
                            case "ERR03007":
                                Status = enLicenseStatus.licNone;
                                break;
                            case "ERR03009":
                                Status = enLicenseStatus.licIllegal;
                                break;
                        }
                        break;
                    case "SUCCESS":
                        Status = enLicenseStatus.licRegistered;
                        // The fourth field is the expiry date, so a reply with fewer than four
                        // fields ends in the outer catch.
                        LicenseInfo = words[3];

                        ExpireDate = new DateTime();
                        ExpireDate = DateTime.ParseExact(LicenseInfo, "yyyyMMdd", null);

                        // With exactly five fields, the fifth is taken as RemainDays; otherwise
                        // RemainDays is counted from the current time.
                        if (words.Length == 5) // package 사용여부 구분
                        {
                            RemainDays = Convert.ToInt32(words[4]);
                        }
                        else
                        {
                            var today = DateTime.Now;
                            // TimeSpan.Days truncates toward zero, so 10.5 days ahead gives 10 and
                            // 0.5 day past gives 0.
                            int differdays = (ExpireDate - today).Days;
                            
                            // When the expiry is less than a whole day away, 6 hours ahead gives
                            // RemainDays 1, while 6 hours past leaves RemainDays at 0.
                            if (differdays == 0)
                            {
                                int date = DateTime.Compare(ExpireDate, today);                                
                                if (date > 0)
                                {
                                    RemainDays = differdays + 1;
                                }
                            }
                            else
                            {
                                RemainDays = differdays;
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, e.ToString());
            }
        }
    }
}
