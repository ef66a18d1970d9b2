/*
 * Describes the header of a report document. ReportInfo holds codes, names, authors, dates and a
 * TabInfo for tab placement, and Serialize writes all of them as attributes of one empty
 * ReportInfo element. SavePath, Editor, EditDate and DocumentVersion are computed at save time
 * rather than taken from the matching properties. DeSerialize reads the attributes back and leaves
 * a date null when it cannot be parsed. TabInfo has its own attribute-only Serialize and
 * DeSerialize, while ReportInfo writes and reads the tab attributes itself.
 */
using System;
using System.Xml;

namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// 분석 정보
    /// </summary>
    /// <remarks>분석 정보 그 자체</remarks>
    public class ReportInfo
    {
        public ReportInfo()
        {
            TabInfo = new TabInfo();
            // The generated code is kept only until DeSerialize reads a ReportCode attribute;
            // NewDocument replaces it with an empty string.
            ReportCode = Common.Utility.GetUniqueKey("REF");
            ReportName = "Noname";
        }

        #region ==========  속성  ==========

        /// <summary>
        /// 분석 코드
        /// </summary>
        public string ReportCode { get; set; }

        /// <summary>
        /// 분석 명
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// 분석 설명
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 저장 폴더
        /// </summary>
        public string FolderCode { get; set; }

        /// <summary>
        /// 작성자
        /// </summary>
        public string Writer { get; set; }

        /// <summary>
        /// 작성일
        /// </summary>
        public DateTime? WriteDate { get; set; }

        /// <summary>
        /// 편집자
        /// </summary>
        public string Editor { get; set; }

        /// <summary>
        /// 편집일
        /// </summary>
        public DateTime? EditDate { get; set; }

        /// <summary>
        /// 탭 정보
        /// </summary>
        public TabInfo TabInfo { get; set; }

        #endregion ==========  속성  ==========

        /// <summary>
        /// 분석 정보 직렬화
        /// </summary>
        /// <param name="writer">분석 정보 정보를 직렬화할 인스턴스</param>
        /// <remarks>분석 정보 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("ReportInfo");
                writer.WriteAttributeString("ReportCode", ReportCode);
                writer.WriteAttributeString("FolderCode", FolderCode);
                // SavePath is derived, never stored: FolderCode "F1" and ReportCode "R1" give
                // "F1/R1.mtsd", and a null FolderCode gives "/R1.mtsd".
                writer.WriteAttributeString("SavePath", FolderCode + "/" + ReportCode + ".mtsd");
                writer.WriteAttributeString("ReportName", ReportName);
                writer.WriteAttributeString("Writer", Writer);
                // An unset WriteDate is written as the current time, but the property itself stays
                // null until the document is read back.
                if (WriteDate.HasValue)
                {
                    writer.WriteAttributeString("WriteDate", WriteDate.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    writer.WriteAttributeString("WriteDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                // Editor and EditDate always come from the current user code and the current time,
                // not from the Editor and EditDate properties.
                writer.WriteAttributeString("Editor", AuthorityInfo.UserCode);
                writer.WriteAttributeString("EditDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            
                writer.WriteAttributeString("Description", Description);
                writer.WriteAttributeString("TabPosition", string.Format("{0}", (int)TabInfo.TabPosition));
                // Math.Round uses banker's rounding, so a height of 28.5 is written as "28" and
                // 29.5 as "30".
                writer.WriteAttributeString("TabHeight", Math.Round(TabInfo.Height).ToString());
                writer.WriteAttributeString("DocumentVersion", AuthorityInfo.DocumentVersion);
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("ReportInfo.Serialize", ex);
            }
        }

        /// <summary>
        /// 분석 정보 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader 컨트롤</param>
        /// <remarks>분석 정보 정보를 역직렬화 하여 읽기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                this.ReportCode = reader.GetAttribute("ReportCode");
                this.FolderCode = reader.GetAttribute("FolderCode");
                this.ReportName = reader.GetAttribute("ReportName");
                this.Description = reader.GetAttribute("Description");
                this.Writer = reader.GetAttribute("Writer");
                // Each date has its own try block, so a missing or malformed date only nulls that
                // date and the remaining attributes are still read.
                try
                {
                    // The value must match the pattern written by Serialize exactly. A null
                    // attribute makes ParseExact throw, which the catch turns into a null date.
                    this.WriteDate = DateTime.ParseExact(reader.GetAttribute("WriteDate"), "yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("ko-KR"));
                }
                catch (Exception)
                {
                    this.WriteDate = null;
                }

                this.Editor = reader.GetAttribute("Editor");
                try
                {
                    this.EditDate = DateTime.ParseExact(reader.GetAttribute("EditDate"), "yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("ko-KR"));
                }
                catch (Exception)
                {
                    this.EditDate = null;
                }

                this.Description = reader.GetAttribute("Description");

                // A fresh TabInfo is filled from the TabPosition and TabHeight attributes that
                // Serialize wrote.
                this.TabInfo = new TabInfo();
                this.TabInfo.TabPosition = (enTabPosition)Common.Utility.EnumParse(reader.GetAttribute("TabPosition"), enTabPosition.None);
                this.TabInfo.Height = Common.Utility.ToDouble(reader.GetAttribute("TabHeight"),28);
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("ReportInfo.DeSerialize", ex);
            }
        }
    }

    /// <summary>
    /// 탭 정보
    /// </summary>
    public class TabInfo
    {
        public TabInfo()
        {
            // These defaults match the fallbacks ReportInfo.DeSerialize passes for a missing tab
            // position and height.
            TabPosition = enTabPosition.None;
            Height = 28;
        }

        /// <summary>
        /// 탭 위치(상단, 하단)
        /// </summary>  
        public enTabPosition TabPosition { get; set; }

        /// <summary>
        ///  높이
        /// </summary>  
        public double Height { get; set; }

        /// <summary>
        /// 직렬화
        /// </summary>
        /// <param name="writer">탭 정보를 직렬화할 인스턴스</param>
        /// <remarks>탭 정보를 XML 속성으로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                
                writer.WriteAttributeString("TabPosition", string.Format("{0}", (int)TabPosition));
                // The N0 format rounds to a whole number and may add group separators, so a height
                // of 1234 can be written as "1,234".
                writer.WriteAttributeString("TabHeight", string.Format("{0:N0}", Height));
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("TabInfo.Serialize", ex);
            }
        }

        /// <summary>
        /// 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>탭 정보를 역직렬화 하여 읽기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The defaults are set first, so if TabPosition fails to convert, both properties
                // keep their defaults, and if only TabHeight fails, the position read just before
                // it is kept.
                this.TabPosition = enTabPosition.None;
                this.Height = 28;

                this.TabPosition = (enTabPosition)Convert.ToInt32(reader.GetAttribute("TabPosition"));
                this.Height = Convert.ToDouble(reader.GetAttribute("TabHeight"));
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("TabInfo.DeSerialize", ex);
            }
        }
    }
}
