/*
 * Builds HTML-style description text for a Function: a signature line with its name and parameter
 * names, then its description. GetBaseDescrption produces this shared text. The member-list
 * variant returns it unchanged, the quick-info variant puts an icon image in front, and the
 * parameter-info variant bolds one parameter and adds that parameter's key and value. Caught
 * exceptions are logged through MTXTrace, and whatever text was built up to that point is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.WPF.Common.Others;

using IXRIRIA.WPF.QueryEditor.Models;

namespace IXRIRIA.WPF.QueryEditor.Others
{
  /// <summary>
  /// 함수 설명 생성기 클래스
  /// </summary>
  public class FuncDescBuilder
  {
    //--------------------------------------------------
    //|
    //|  Variables / Properties
    //|
    //--------------------------------------------------

      #region - Singleton Properties -
      private static FuncDescBuilder instance = null;
      private FuncDescBuilder() {}
      public static FuncDescBuilder Instance
      {
          // The single instance is created on first access and reused by every later call.
          get { if (instance == null) instance = new FuncDescBuilder();     return instance; }
      }
      #endregion

    //--------------------------------------------------
    //|
    //|  Methods Implementation
    //|
    //--------------------------------------------------

    /// <summary>
    /// Member List 용 Description을 생성합니다.
    /// </summary>
    /// <param name="function">함수 정보</param>
    /// <returns>Description</returns>
    public string GetMemberListDescription(Function function)
    {
      // An index of -1 matches no loop index, so no parameter is shown in bold.
      return GetBaseDescrption(function, -1);
    }

    /// <summary>
    /// Parameter Info 용 Description을 생성합니다.
    /// </summary>
    /// <param name="function">함수 정보</param>
    /// <param name="paramIndex">파라미터 인덱스</param>
    /// <returns>Description</returns>
    public string GetParameterInfoDescription(Function function, int paramIndex)
    {
        StringBuilder description = new StringBuilder();

        try
        {
            // The pair is looked up before anything is appended, so an index outside 0 to Count-1
            // raises ArgumentOutOfRangeException and the method returns an empty string.
            KeyValuePair<string, string> kvPair = function.Parameters.ElementAt<KeyValuePair<string, string>>(paramIndex);

            description.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
            description.Append(GetBaseDescrption(function, paramIndex));
            // For example, paramIndex 1 with parameters (a, b) appends a line break, then b in
            // bold, a colon, and b's value.
            description.Append(String.Format("<br /><b>{0}</b> : {1}", kvPair.Key, kvPair.Value));
        }
        catch (ArgumentOutOfRangeException ex)
        {
            MTXTrace.WriteLog("FuncDescBuilder_GetParameterInfoDescription", MTXTrace.enDebugType.Catch, ExceptionBuilder.Instance.BuildErrorMessage(ex));
        }

        return description.ToString();
    }

    /// <summary>
    /// Quick Info 용 Description을 생성합니다.
    /// </summary>
    /// <param name="function">함수 정보</param>
    /// <returns>Description</returns>
    public string GetQuickInfoDescription(Function function)
    {
      return String.Format("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> {0}", GetBaseDescrption(function, -1));
    }

    #region - Private Methods -
    /// <summary>
    /// paramIndex picks the parameter to wrap in bold tags. For example, a function named sum with
    /// parameters x and y and paramIndex 0 gives "function sum(&lt;b&gt;x&lt;/b&gt;, y)", with the
    /// description on the next line.
    /// </summary>
    private string GetBaseDescrption(Function function, int paramIndex)
    {
      StringBuilder description = new StringBuilder();

      try
      {
          description.Append("<span style=\"color: blue;\">function</span> ");
          description.Append(String.Format("<span style=\"color: teal;\">{0}</span>(", function.Name));
          for (int index = 0; index < function.Parameters.Count; index++)
          {
              if (index > 0) description.Append(", ");
              if (paramIndex == index) description.Append("<b>");
              description.Append(function.Parameters.ElementAt<KeyValuePair<string, string>>(index).Key);
              if (paramIndex == index) description.Append("</b>");
          }
          description.Append(")");
          description.Append(String.Format("<br /><span style=\"color: green;\">{0}</span>", function.Description));    
      }
      catch(Exception ex)
      {
          // Any failure is only logged, and the partial text built so far is still returned.
          MTXTrace.WriteLog("FuncDescBuilder_GetBaseDescrption", MTXTrace.enDebugType.Catch, ExceptionBuilder.Instance.BuildErrorMessage(ex));
      }

      return description.ToString();
    }
    #endregion
  }
}
