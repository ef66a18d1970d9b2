/*
 * Static helpers for the query editor UI. They show file dialogs to pick a CSV path to save and an
 * SQL file to open, and export a DataGrid's contents as CSV text through the clipboard. Two string
 * helpers build a quoted list and cut out the text between two markers. The dialogs return an
 * empty string when cancelled, and every helper passes exceptions on to its caller.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public static class Utils
    {
        /// <summary>
        /// Save 할 csv 파일에 대한 dialog
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string OpenFileDialogCSV(string title)
        {
            string result = string.Empty;
            try
            {
                CommonSaveFileDialog dialog = null;
                // This is a save dialog. The result is the chosen path, or an empty string if the
                // user cancels, and DefaultExtension adds .csv to a name typed without one.
                dialog = new CommonSaveFileDialog();
                dialog.Title = title;
                dialog.DefaultExtension = "csv";
                dialog.Filters.Add(new CommonFileDialogFilter("CSV Documents", "*.csv"));
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    result = dialog.FileName;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Open 할 sql 파일에 대한 dialog
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string OpenFileDialogSQL(string title)
        {
            string result = string.Empty;
            try
            {
                CommonOpenFileDialog dialog = null;
                // Same pattern as the CSV helper, but an open dialog filtered to .sql files.
                dialog = new CommonOpenFileDialog();
                dialog.Title = title;
                dialog.DefaultExtension = "sql";
                dialog.Filters.Add(new CommonFileDialogFilter("SQL Documents", "*.sql"));
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    result = dialog.FileName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }


        /// <summary>
        /// Datagrid를  String 으로 변환
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public static string DataGridToString(DataGrid dataGrid)
        {
            string result = string.Empty;

            try
            {
                // The grid's own Copy command puts every selected cell on the clipboard, with a
                // header row because of the copy mode. The CSV format is then read back from the
                // clipboard.
                dataGrid.SelectAllCells();
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGrid);
                // This clears every selection, including any the user had before. The clipboard
                // keeps the copied grid.
                dataGrid.UnselectAllCells();
                // The as cast gives null when no CSV text is on the clipboard.
                result = Clipboard.GetData(DataFormats.CommaSeparatedValue) as string;

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
           
        }
               
        /// <summary>
        /// String + SingleQuotation
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_separator"></param>
        /// <returns></returns>
        public static string AddSingleQuotation(string _data, char _separator)
        {
            string result = string.Empty;
            List<string> parsedData;
            try
            {
                // Blank or whitespace-only pieces are dropped, but kept pieces are not trimmed.
                // For example, "a; b;;c" with ';' gives "'a',' b','c'".
                parsedData = _data.Split(_separator).Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                foreach (string _item in parsedData)
                {
                    if (string.IsNullOrEmpty(result))
                        result = string.Format("'{0}'", _item);
                    else
                        result = string.Format("{0},'{1}'", result, _item);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return result;
        }


        /// <summary>
        /// 문자열 중 특정 string을 제외하고 반환
        /// ex) GetMiddleString("SELECT * FROM ABC, CDF WHERE ",  "FROM", "WHERE") => "ABC, CDF"
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_begin"></param>
        /// <param name="_end"></param>
        /// <returns></returns>
        public static string GetMiddleString(string _data, string _begin, string _end)
        {
            string result = string.Empty;
            try
            {
                // Null or empty input returns null. If _begin is absent, the result stays an empty
                // string.
                if (string.IsNullOrEmpty(_data))
                    return null;

                if (_data.IndexOf(_begin) > -1)
                {
                    _data = _data.Substring(_data.IndexOf(_begin) + _begin.Length);
                    // Only the first _begin counts, and _end is searched only after it. If _end is
                    // missing, everything after _begin is returned. Nothing is trimmed, so spaces
                    // next to the markers stay in the result.
                    if (_data.IndexOf(_end) > -1)
                        result = _data.Substring(0, _data.IndexOf(_end));
                    else
                        result = _data;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }
    }
}
