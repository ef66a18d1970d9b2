/*
 * Writes ADO recordset results into Excel worksheets, either as a list block or as a pivot table,
 * and provides static helpers that clear earlier output, remove control-info rows, lay out pivot
 * fields and set up drill-to-detail sheets. WriteDataset is the instance entry point: it reads the
 * dataset reference through InvokeHelper, unprotects the target sheet, sends list outputs to
 * WriteListData and pivot outputs to WritePivotData, and then reprotects. The static _writeQueue
 * and _sheetProtects keep sheets unprotected while any write is still running, under a lock on the
 * workbook object. Most methods release the COM objects they obtain in finally blocks and log
 * failures through MTXTrace.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
	/// <summary>
	/// Each instance holds a late-bound module object and workbook object for WriteDataset and its
	/// list and pivot writers. The static members work only on the Excel objects passed to them.
	/// </summary>
	public class ExcelSheetViewModel
	{
		/// <summary>
		/// Holds the cell comment that CheckComment last made visible, so the next call can hide it
		/// first. It is static, so every caller shares it.
		/// </summary>
		private static Microsoft.Office.Interop.Excel.Comment _comment;

		/// <summary>
		/// Maps a worksheet Name to the protect helper that unprotected it during the current run
		/// of writes. Only the first helper stored for a sheet name is kept, and the map is emptied
		/// once every sheet is reprotected.
		/// </summary>
		private static Dictionary<string, ExcelSheetProtectHelper> _sheetProtects = new Dictionary<string, ExcelSheetProtectHelper>();
		/// <summary>
		/// Works only as a counter of writes in progress. The queued bool values are never read,
		/// only Enqueue, Dequeue and Count are used.
		/// </summary>
		private static Queue<bool> _writeQueue = new Queue<bool>();
		/// <summary>
		/// The late-bound workbook. It is also the monitor object that WriteDataset and
		/// WriteListData lock to serialise their Excel calls.
		/// </summary>
		private object _book;
		/// <summary>
		/// A late-bound module whose Property, Model and ViewModel properties are read by the
		/// writers.
		/// </summary>
		private object _xlmodule;

		public ExcelSheetViewModel(object module, object wb)
		{
			_xlmodule = module;
			_book = wb;
		}

		/// <summary>
		/// Returns true when the write reference's target range overlaps the output range of any
		/// dataset reference on a sheet with the same TargetSheetName. References on other sheets
		/// are never checked, and any exception is logged and leaves the result as false or as
		/// whatever was found so far.
		/// </summary>
		public static bool IsIntersectWriteData(DatasetRef writeref, DatasetReference dsRefs)
		{
			bool retValue = false;
			Microsoft.Office.Interop.Excel.Range rngCheck = null;
			Microsoft.Office.Interop.Excel.Range rngSource = null;
			Microsoft.Office.Interop.Excel.Range rngIntersect = null;

			Microsoft.Office.Interop.Excel.Application xlAPP  = null;

			//Check Write To Data
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			try
			{
				// The target's Application object supplies Intersect. It is released in finally
				// together with the last source and intersect ranges.
				rngCheck = writeref.Target;
				xlAPP = rngCheck.Application;
				foreach (KeyValuePair<string, DatasetRefCollection> dkpv in dsRefs.DatasetRefs)
				{
					foreach (DatasetRef subds in dkpv.Value)
					{
						// Sheets are matched by name only. An empty or invalid OutputRangeAddress
						// makes the Range lookup throw, which ends the whole scan in the catch.
						if (writeref.TargetSheetName == subds.TargetSheetName)
						{
							shobj = subds.TargetSheet;
							rngSource = shobj.Range[subds.OutputRangeAddress];
							// Intersect returns null when the two ranges share no cell. For
							// example, A1:B5 against D1:E5 gives null and the scan goes on.
							rngIntersect = xlAPP.Intersect(rngCheck, rngSource);
							if (rngIntersect != null)
							{
								retValue = true;
								// The break leaves only the inner loop, so the outer loop keeps
								// going over the remaining collections. retValue is never set back
								// to false, so the result stays true.
								break;
							}
							else if (rngSource != null)
							{
								// A range that does not overlap is released right away, so at most
								// the last one is still held when finally runs.
								System.Runtime.InteropServices.Marshal.ReleaseComObject(rngSource);
								rngSource = null;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (rngSource != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngSource);
				if (rngIntersect != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngIntersect);
				if (xlAPP != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(xlAPP);
			}
			return retValue;
		}

		/// <summary>
		/// Makes sure the target sheet stays unprotected for the length of the write, dispatches on
		/// OutputType, and lets the last write still running reprotect every sheet touched. Errors
		/// are logged and then raised through ExceptionHelper after finally has run.
		/// </summary>
		public void WriteDataset(ADOR.Recordset rs, DatasetModel ds, object dsref)
		{
			//SheetProtect Set
			ExcelSheetProtectHelper obProtect = null;
			// Set to true only after the queue entry is added, so that finally removes exactly one
			// entry for this call and never one that belongs to another writer.
			bool queued = false;
			try
			{
				string targetAddress = (string)InvokeHelper.GetPropertyValue(dsref, "TargetAddress");
				// A target of "#REF!" ends the call before anything is queued. The finally block
				// still runs, and it reprotects the stored sheets only when no other write is
				// active.
				if (targetAddress == "#REF!") return;     //유효하지 않은 Target Reference 

				Microsoft.Office.Interop.Excel.Worksheet shobj = (Microsoft.Office.Interop.Excel.Worksheet)InvokeHelper.GetPropertyValue(dsref, "TargetSheet");
				lock (_book) //다중 출력으로 인한 Lock 반영
				{
					// The helper is created under the workbook lock because several dataset
					// outputs can run at the same time on one workbook.
					obProtect = new ExcelSheetProtectHelper(shobj);
				}

				Microsoft.Office.Interop.Excel.Range target;
				DataOutputProperty outPropety;
				// The password is copied from the module's MatrixProperty only when the workbook's
				// Sheets object resolves a SheetModel for this worksheet. Any failure here is
				// logged, and the write goes on without setting the password.
				try
				{
					var wbSheets = InvokeHelper.GetPropertyValue(_book, "Sheets");
					var sheet = (SheetModel)InvokeHelper.InvokeMethod(wbSheets, "GetSheetModel", new object[] { shobj });
					if (sheet != null)
					{
						var matrixProp = (MatrixProperty)InvokeHelper.GetPropertyValue(_xlmodule, "Property");
						if (matrixProp != null) obProtect.Password = matrixProp.SheetProtectPassword;
					}
				}
				catch (Exception ex)
				{
					MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
				}

				lock (_book) //다중 출력으로 인한 Lock 반영
				{
					// Unprotecting, storing the helper and adding the queue entry happen in one
					// locked block, so another writer's finally cannot reprotect the sheet between
					// these steps.
					obProtect.Unprotect();
					// When two writes target the same sheet, only the first helper is stored; the
					// second helper still unprotects, but reprotection uses the stored one.
					if (!_sheetProtects.ContainsKey(shobj.Name)) _sheetProtects.Add(shobj.Name, obProtect);
					_writeQueue.Enqueue(true);
					queued = true;
				}

				target = (Microsoft.Office.Interop.Excel.Range)InvokeHelper.GetPropertyValue(dsref, "Target");
				outPropety = (DataOutputProperty)InvokeHelper.GetPropertyValue(dsref, "OutputProperty");

				if (target != null)
				{
					// List output runs outside the lock because WriteListData takes the workbook
					// lock around its own Excel steps. Pivot output runs entirely under the lock.
					// Any other OutputType writes nothing but still goes through the queue and
					// reprotection.
					if (outPropety.OutputType == enOutputType.outList)
					{
						WriteListData(rs, ds, dsref);
					}
					else if (outPropety.OutputType == enOutputType.outPivot)
					{
						lock (_book) //다중 출력으로 인한 Lock 반영
						{
							WritePivotData(rs, ds, dsref);
						}
					}
				}

				lock (_book)  //다중 출력으로 인한 Lock 반영
				{
					// On success the entry is removed here and queued is reset, so finally does
					// not dequeue a second time.
					_writeQueue.Dequeue();
					queued = false;
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
				ExceptionHelper.RaiseException(ex.Message, ex.ToString());
			}
			finally
			{
				// Reprotection happens only when the count reaches zero. For example, with writes
				// on sheets A and B running together, the first to finish leaves a count of 1 and
				// reprotects nothing, and the second brings the count to 0 and reprotects both A
				// and B.
				lock (_book)
				{
					if (queued) _writeQueue.Dequeue();
					if (_writeQueue.Count <= 0)
					{
						foreach (KeyValuePair<string, ExcelSheetProtectHelper> pair in _sheetProtects)
						{
							pair.Value.Protect();
						}
						// Clearing the map lets the next group of writes store fresh helpers with
						// the current passwords.
						_sheetProtects.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Clears the block that starts at the reference's target cell and runs to the bottom-right
		/// corner of the target's CurrentRegion. Nothing happens when the reference has no
		/// OutputRangeAddress; the address only gates the clear and does not set its size. Errors
		/// are logged and swallowed.
		/// </summary>
		public static void ClearDataset(DatasetModel ds, DatasetRef dsref, bool ClearAll = false)
		{
			Microsoft.Office.Interop.Excel.Range rngtarget = dsref.Target;
			Microsoft.Office.Interop.Excel.Range rngDelete = null;
			Microsoft.Office.Interop.Excel.Range rngResize = null;
			Microsoft.Office.Interop.Excel.Range rngCurrent = null;

			if (!String.IsNullOrEmpty(dsref.OutputRangeAddress))
			{
				try
				{
					//Prev Output Range 에서 Find Char 로 수정
					rngCurrent = rngtarget.CurrentRegion;
					// Worked example: target C5 inside a CurrentRegion of B3:F10 gives colCount =
					// 2 + 5 - 3 = 4 and rowCount = 3 + 8 - 5 = 6, so the resize below covers
					// C5:F10.
					object colCount = rngCurrent.Column + rngCurrent.Columns.Count - rngtarget.Column;
					object rowCount = rngCurrent.Row + rngCurrent.Rows.Count - rngtarget.Row;

					// A count that is not positive becomes Type.Missing, so that Resize keeps the
					// target's own size in that dimension.
					colCount = (int)colCount > 0 ? colCount : Type.Missing;
					rowCount = (int)rowCount > 0 ? rowCount : Type.Missing;

					rngResize = rngtarget.Resize[rowCount, colCount];
					MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("clear address {0}", rngResize.Address[Type.Missing]));

					if (rngResize != null)
					{
						// Without ClearAll only the values are removed. Unless KeepFormat is set,
						// the formats are also removed from the second row down, so the first row
						// keeps its formatting.
						if (!ClearAll)
						{
							//Clear output contents
							rngResize.ClearContents();
							if (!dsref.OutputProperty.KeepFormat)
							{
								// With rowCount 6, Offset[1].Resize[5] selects rows 2 to 6 of the
								// block, and Clear removes both their values and their formats.
								int index = 1;
								//Clear format
								if (index < (int)rowCount)
								{
									rngDelete = rngResize.Offset[index].Resize[(int)rowCount - index];
									rngDelete.Clear();

									System.Runtime.InteropServices.Marshal.ReleaseComObject(rngDelete);
								}
							}
						}
						else
						{
							//Clear output contents
							rngResize.Clear();
						}
					}
				}
				catch (Exception ex)
				{
					MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
				}
			}
		}

		/// <summary>
		/// Writes a recordset as a list at the reference's target in these steps: capture the
		/// formats of the first data row, apply meta default formats, clear the previous output,
		/// write the header, copy the records, restore the formats, and store the new output
		/// address. Exceptions from the main body are rethrown to WriteDataset.
		/// </summary>
		private void WriteListData(ADOR.Recordset objrs, DatasetModel ds, object dsref)
		{
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			Microsoft.Office.Interop.Excel.Range rngtarget = null;
			Microsoft.Office.Interop.Excel.Range rngoffset = null;
			Microsoft.Office.Interop.Excel.Range rngResize = null;
			Microsoft.Office.Interop.Excel.Range rngPrevout = null;
			Microsoft.Office.Interop.Excel.Range rngFormat = null;

			var _model = InvokeHelper.GetPropertyValue(_xlmodule, "Model");
			// LangPack is the module model's shared caption dictionary, keyed by language code.
			// Header captions are written into it or read from it below.
			var LangPack = (Dictionary<string, string>)InvokeHelper.GetPropertyValue(_model, "LanguageTable");

			rngtarget = (Microsoft.Office.Interop.Excel.Range)InvokeHelper.GetPropertyValue(dsref, "Target");
			DataOutputProperty outPropety = (DataOutputProperty)InvokeHelper.GetPropertyValue(dsref, "OutputProperty");
			string outRangeAddress = (string)InvokeHelper.GetPropertyValue(dsref, "OutputRangeAddress");

			ExcelCellFormat cellFormat = new ExcelCellFormat();
			bool bookLocked = false;

			try
			{
				// The sheet is activated before any range work. The worksheet is released in
				// finally.
				shobj = (Microsoft.Office.Interop.Excel.Worksheet)rngtarget.Parent;
				shobj.Activate();

				// The clear step is defined here but runs only after the formats have been
				// captured. This way the formats are read from the old cells before the clear
				// wipes them.
				Action clear = () =>
				{
					// It runs only when ClearSheet is set and a previous output address is known.
					if (outPropety.ClearSheet)
					{
						//Clear Previous Output
						if (!String.IsNullOrEmpty(outRangeAddress))
						{
							try
							{
								Microsoft.Office.Interop.Excel.Range pt = null;
								try
								{
									rngPrevout = shobj.Range[outRangeAddress];
									// A pivot written by WritePivotData sits two rows below its
									// target, so this checks for a pivot table there. Reading
									// PivotTable throws when there is none, and the empty catch
									// then skips straight to the list clear.
									pt = rngPrevout.Offset[2];
									if (pt.PivotTable != null)
									{
										// For a pivot, the full pivot area, including the two rows
										// above it when there are no page fields, is cleared of
										// values and formats.
										GetPivotTableRange(pt.PivotTable, ref rngPrevout);
										if (rngPrevout != null) rngPrevout.Clear();
									}
								}
								catch
								{}
								finally
								{
									if (rngPrevout != null)
									{
										System.Runtime.InteropServices.Marshal.ReleaseComObject(rngPrevout);
									}
									if (pt != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pt);
								}
								//Prev Output Range 에서 Find Char 로 수정
								object rCount = null;
								object cCount = null;
								// Arguments bind by position. rCount receives the column count and
								// cCount receives the row count, so cCount below is the number of
								// rows in the old block.
								GetListOutputRange(rngtarget, ref rngPrevout, ref rCount, ref cCount);
								MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("clear address {0}", rngPrevout.Address[Type.Missing]));
								if (rngPrevout != null)
								{
									int index = 1;
									// With a header, the header row's contents are kept unless
									// ResetPivotLayout is set. If the flag is clear, the block
									// moves one row down. If the flag is set, the block stays in
									// place and the format clear starts at the third row instead.
									if (outPropety.DisplayHeader)
									{
										var rngBottom = rngPrevout.Row + rngPrevout.Rows.Count + 1;
										// Offset[1] moves the block down without shrinking it. So
										// when the block's last row is within two rows of the
										// sheet's last row, one row is dropped first to keep the
										// shifted range inside the sheet.
										if (shobj.Rows.Count < rngBottom + 1) rngPrevout = rngPrevout.Resize[rngPrevout.Rows.Count - 1];	//Bottom Sheet Out of Range Line Delete
										if (!outPropety.ResetPivotLayout) rngPrevout = rngPrevout.Offset[1];
										else index = 2;
									}

									//Clear output contents
									lock (_book) //다중 출력으로 인한 Lock 반영
									{
										rngPrevout.ClearContents();
									}

									if (!outPropety.KeepFormat)
									{
										//Clear format
										if (index < (int)cCount)
										{
											try
											{
												// With cCount 10 and index 1, this clears rows 2 to
												// 10 of the possibly shifted block. A range that
												// falls outside the sheet is only logged.
												rngoffset = rngPrevout.Offset[index].Resize[(int)cCount - index];
												rngoffset.Clear();
												System.Runtime.InteropServices.Marshal.ReleaseComObject(rngoffset);
											}
											catch (Exception ex)
											{
												MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("Clear row overflow {0}", ex.ToString()));
											}
										}
									}
								}
							}
							catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString()); }
						}
					}
				};

				//Write data
				bool IsArrayWrite = false;		//Array 출력이 성능은 훨씬 빠르나 캐릭터셋 문제 발생으로 미적용
				// Because the flag is false, only the recordset branch runs: iLength is the field
				// count and oLength is RecordCount. ADO reports -1 for RecordCount when the cursor
				// cannot count.
				object[,] arrayData = null;
				int iLength = 0;
				object oLength = null;
				if (IsArrayWrite)
				{
					arrayData = ds.GetDataArray(false);
					oLength = arrayData.GetUpperBound(0);
					iLength = arrayData.GetUpperBound(1) + 1;
				}
				else
				{
					iLength = objrs.Fields.Count;
					oLength = objrs.RecordCount;
				}

				//Copy from record set rows and columns.
				//Point to Upper left cell in location
				object rowStart = Type.Missing;
				// With a header, one row is added to the height and the data starts one row lower.
				// rowStart stays Type.Missing otherwise, which makes Offset keep the same row.
				if (outPropety.DisplayHeader)
				{
					oLength = (Convert.ToInt64(oLength) + 1);
					rowStart = 1;
				}

				// A height that is not positive becomes Type.Missing. For example, -1 records
				// without a header, or 0 records, leave Resize at the target's single row.
				oLength = Convert.ToInt64(oLength) > 0 ? oLength : Type.Missing;

				rngoffset = rngtarget.Offset[0];
				// rngResize covers the header plus the data rows across iLength columns. It is
				// later stored as the output address and used for format recovery.
				rngResize = rngoffset.Resize[oLength, iLength];
				System.Runtime.InteropServices.Marshal.ReleaseComObject(rngoffset);

				rngoffset = rngtarget.Offset[rowStart];
				// rngFormat is the first data row, below the header when one is shown. Its formats
				// are captured before the old output is cleared.
				rngFormat = rngoffset.Resize[Type.Missing, iLength];
				// An explicit Enter and Exit with bookLocked let the finally block release the
				// monitor if the format capture or the meta loop throws while it is held.
				System.Threading.Monitor.Enter(_book);
				bookLocked = true;
				cellFormat.GetCellFormat(rngFormat);     //Get rng Format

				// Single items other than SQL hint fields are matched by position with the
				// recordset fields, for both the number formats and the header captions.
				List<MetaItemBase> singleItems = new List<MetaItemBase>();
				if (ds.MetaLayout != null)
				{
					foreach (MetaItemBase single in ds.MetaLayout.SingleItems)
					{
						if (single.Type != enMetaItemType.sqlHintField) singleItems.Add(single);
					}
				}

				//MetaFormat 적용 MSExcel.Net 5.2.1.3
				//Metalayout Datasource Only
				try
				{
					// This applies only to iMETA sources. The captured format list is padded to
					// the item count, so that item i always has an entry.
					if (ds.SourceType == enDataSourceType.iMETA)
					{
						for (int i = 0; i < singleItems.Count; i++)
						{
							var item = singleItems[i];
							if (cellFormat.CellFormats.Count < i + 1) cellFormat.CellFormats.Add(new ExcelCellFormat());
							// An empty or "@" default keeps the captured format, unless
							// ResetPivotLayout forces "General". Any other default, such as
							// "#,##0", replaces the number format of that column.
							if (String.IsNullOrEmpty(item.DefaultFormat) || item.DefaultFormat == "@")
							{
								if (outPropety.ResetPivotLayout) cellFormat.CellFormats[i].NumberFormatLocal = "General";
							}
							else
								cellFormat.CellFormats[i].NumberFormatLocal = item.DefaultFormat;
						}
					}
				}
				catch (Exception ex)
				{
					MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("META Default Format set error {0}", ex.ToString()));
				}
				bookLocked = false;
				System.Threading.Monitor.Exit(_book);

				// The clear runs after the monitor has been released. It takes the lock itself
				// around its ClearContents call.
				clear();
				System.Runtime.InteropServices.Marshal.ReleaseComObject(rngoffset);

				if (outPropety.DisplayHeader)
				{
					try
					{
						// The header starts as each field's name. The meta captions below replace
						// those names only when the field and item counts match.
						object[,] arrayHeader = new object[1, objrs.Fields.Count];

						for (int i = 0; i < objrs.Fields.Count; i++)
						{
							string headerValue = objrs.Fields[i].Name;

							try
							{  //Write header name

								if(ds.MetaLayout != null)
								{
									MetaItemBase colItem = null;                 //-Setting LanguagePack

									// When the counts differ, the field names stay as headers and
									// the mismatch is logged.
									if (objrs.Fields.Count == singleItems.Count)
									{
										colItem = singleItems[i];
										if (colItem != null)
										{
											// When ResetPivotLayout is set, a non-empty
											// CaptionDesc becomes the header and is stored in
											// LangPack under the item's LanguageCode, replacing
											// any earlier entry. This means later writes read the
											// newest captions.
											if (outPropety.ResetPivotLayout)
											{
												if (!string.IsNullOrEmpty(colItem.CaptionDesc))
												{
													headerValue = colItem.CaptionDesc;

													//Language Dictionary Set 호출 순서 문제로 먼저 출력된 Dataset 의 Lang 코드가 선행 출력됨
													//ResetPivotLayout Flag 가 True 일때에만 Dictionary 에 Add 하고, False  일 때에는 
													//로케일이 일치하지 않으면 Dictionary 에서 Find 하고 없으면 원본
													try
													{
														//Add Language Dictionary
														if (!LangPack.ContainsKey(colItem.LanguageCode))
															LangPack.Add(colItem.LanguageCode, headerValue);
														else //로케일 시트가 새로 정의되어 다시 출력되는 경우에는 덮어쓰기
															LangPack[colItem.LanguageCode] = headerValue;
													}
													catch (Exception ex)
													{
														MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
													}
												}
											}
											else
											{
												// Otherwise a stored LangPack caption for the item's
												// code is used when there is one; if not,
												// CaptionDesc is used, which may be empty.
												if (!String.IsNullOrEmpty(colItem.LanguageCode) && LangPack.ContainsKey(colItem.LanguageCode))
													headerValue = LangPack[colItem.LanguageCode];
												else
													headerValue = colItem.CaptionDesc;
											}
										}
									}
									else
									{
										MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("SetLanguage List Header Count mismatch! colCount:{0},SingleItemsCount:{1}", objrs.Fields.Count, ds.MetaLayout.SingleItems.Count));
									}

									MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("set header {0}, {1}, {2}, {3}", i, colItem.CaptionDesc, colItem.Name, headerValue));
								}
							}
							catch (Exception ex)
							{
								MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
							}

							try
							{
								lock (_book) //다중 출력으로 인한 Lock 반영
								{
									arrayHeader[0, i] = headerValue;
								}
							}
							catch (Exception)
							{	//Header Write 오류로 인해 에러 대신에 로그 처리 요구 (오류가 발생하더라도 Dataload 가 되도록 하여 최소한의 오브젝트 유지)
								MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("header write fail {0}", headerValue));
							}
						}

						try
						{
							// All header cells go onto the target row in a single Value
							// assignment. A failure is logged, and the data copy still goes ahead.
							Microsoft.Office.Interop.Excel.Range rngHeader = rngtarget.Resize[Type.Missing, objrs.Fields.Count];
							rngHeader.Value = arrayHeader;
							System.Runtime.InteropServices.Marshal.ReleaseComObject(rngHeader);
						}
						catch (Exception ex)
						{
							MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Error, string.Format("header write error {0}", ex.ToString()));
						}
					}
					catch (Exception ex)
					{
						MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
						// Failures outside the per-cell handlers are rethrown and end the list
						// write.
						throw ex;
					}
				}

				//데이터 리코드 복사시간 Log
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Performance, string.Format("#COPYFROM_RECORDSET_START#DatasetName:{0},SheetName:{1},TargetAddress:{2}", ds.Name, shobj.Name, rngtarget.Address[Type.Missing]));
				rngoffset = rngtarget.Offset[rowStart];
				// The dataset's SourceData is cleared and disposed before the copy, and again in
				// finally.
				if (ds.SourceData != null)
				{
					ds.SourceData.Clear();
					ds.SourceData.Dispose();
				}
				if (!IsArrayWrite)
				{
					lock (_book) //다중 출력으로 인한 Lock 반영
					{
						// CopyFromRecordset starts writing at the first data cell, from the
						// recordset's current position, under the workbook lock.
						rngoffset.CopyFromRecordset(objrs);
					}
				}
				else
				{	//배열 출력은 실패시 Excel 이 정지되는 문제가 있어 데이터셋 Row 계수에서 그치고 해제되면 위의 로직으로 처리됨 Type 쪽에 문제 있음
					lock (_book) //다중 출력으로 인한 Lock 반영
					{
						rngoffset.Resize[oLength, iLength].Value = arrayData;
					}
				}
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Performance, string.Format("#COPYFROM_RECORDSET_END#DatasetName:{0},SheetName:{1},TargetAddress:{2}", ds.Name, shobj.Name, rngtarget.Address[Type.Missing]));

				//Copy Style
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Performance, string.Format("#COPY_STYLE_START#DatasetName:{0},SheetName:{1},TargetAddress:{2}", ds.Name, shobj.Name, rngtarget.Address[Type.Missing]));
				lock (_book) //다중 출력으로 인한 Lock 반영
				{
					// The formats captured earlier are applied to the whole header-plus-data
					// block. DisplayHeader tells RecoverCellFormat whether a header row is
					// present.
					cellFormat.RecoverCellFormat(rngResize, outPropety.DisplayHeader);
				}

				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Performance, string.Format("#COPY_STYLE_END#DatasetName:{0},SheetName:{1},TargetAddress:{2}", ds.Name, shobj.Name, rngtarget.Address[Type.Missing]));


				// The output address is stored only when the recordset reports more than zero
				// records. A count of 0 or -1 stores an empty address, so the next clear is
				// skipped.
				if (objrs.RecordCount > 0)
					InvokeHelper.SetPropertyValue(dsref, "OutputRangeAddress", rngResize.Address[Type.Missing]);
				else
				{
					InvokeHelper.SetPropertyValue(dsref, "OutputRangeAddress", "");
				}
					
				// Clearing the flag means meta captions go into LangPack only on the first write
				// after a layout reset.
				outPropety.ResetPivotLayout = false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// If the format stage threw while holding the monitor, it is released here before
				// the COM objects.
				if (bookLocked) System.Threading.Monitor.Exit(_book);
				if (cellFormat != null) cellFormat.Dispose();
				if (rngPrevout != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngPrevout);
				if (rngFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngFormat);
				if (rngoffset != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngoffset);
				if (rngResize != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngResize);
				if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
				if (ds.SourceData != null)
				{
					ds.SourceData.Clear();
					ds.SourceData.Dispose();
				}
			}
		}

		/// <summary>
		/// Clear Output Data
		/// 시트에서 해당 위치에 대한 피봇테이블 데이터가 있으면 피봇테이블을 피봇테이블 데이터가 없으면 리스트 데이터를 삭제합니다.
		/// </summary>
		/// <param name="rngBase">BaseCell</param>
		public static void ClearOutputData(Microsoft.Office.Interop.Excel.Range rngBase)
		{
			// Clears either a pivot table or a list block anchored at the base cell. It looks for
			// a pivot two rows below the base cell and falls back to the CurrentRegion-based list
			// range when reading PivotTable throws. Every error is swallowed.
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			Microsoft.Office.Interop.Excel.Range rngPrevout = null;
			Microsoft.Office.Interop.Excel.Range pt = null;

			try
			{
				shobj = (Microsoft.Office.Interop.Excel.Worksheet)rngBase.Parent;
				// This follows WritePivotData's layout, which places a pivot two rows below its
				// target cell.
				pt = rngBase.Offset[2];
				try
				{
					if (pt.PivotTable != null)
					{
						// The range includes the two rows above the pivot when it has no page
						// fields.
						GetPivotTableRange(pt.PivotTable, ref rngPrevout);
					}
				}
				catch
				{
					object rCount = null;
					object cCount = null;
					// This runs only when PivotTable threw. The rCount and cCount values are
					// discarded.
					GetListOutputRange(rngBase, ref rngPrevout, ref rCount, ref cCount);
				}
				//clear region
				if (rngPrevout != null) rngPrevout.Clear();
			}
			catch { }
			finally
			{
				if (pt != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pt);
				if (rngPrevout != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngPrevout);
				if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
			}
		}

		/// <summary>
		/// Writes a recordset as a pivot table. With no pivot, or with one whose cache is not
		/// external, it clears the old output and builds a new pivot on an external cache that is
		/// bound to the recordset. With an existing external cache, it swaps in the new recordset
		/// and refreshes it. Errors are collected into exceptionMessage and thrown as a plain
		/// Exception after all COM objects are released.
		/// </summary>
		private void WritePivotData(ADOR.Recordset objrs, DatasetModel ds, object dsref)
		{
			Microsoft.Office.Interop.Excel.Workbook wbobj = null;
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			Microsoft.Office.Interop.Excel.PivotCaches pcsobj = null;
			Microsoft.Office.Interop.Excel.PivotTables ptsobj = null;
			Microsoft.Office.Interop.Excel.PivotTable ptobj = null;
			Microsoft.Office.Interop.Excel.PivotCache pobj = null;
			Microsoft.Office.Interop.Excel.Range rngoffset = null;
			Microsoft.Office.Interop.Excel.Range rngoutput = null;
			Microsoft.Office.Interop.Excel.Range rngtarget = null;

			string exceptionMessage = "";

			// The module's view model is used only to check whether the common module is loaded
			// and to call its style macro.
			var viewModel = InvokeHelper.GetPropertyValue(_xlmodule, "ViewModel");
			try
			{
				rngtarget = (Microsoft.Office.Interop.Excel.Range)InvokeHelper.GetPropertyValue(dsref, "Target");
				shobj = (Microsoft.Office.Interop.Excel.Worksheet)rngtarget.Parent;
				wbobj = (Microsoft.Office.Interop.Excel.Workbook)shobj.Parent;
				ptsobj = shobj.PivotTables();
				// Any new pivot table gets the name that the dataset reference produces.
				string vName = (string)InvokeHelper.InvokeMethod(dsref, "GetPivotTableName", null);

				// The existing pivot is found at the target cell, two or three rows below it, or
				// by name.
				ptobj = GetPivotTableFromDatasetRef(dsref);
				if (ptobj != null) pobj = ptobj.PivotCache();

				//데이터 리프레시 시간 Log
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Performance, string.Format("#PIVOT_CACHE_REFRESH_START#DatasetName:{0},SheetName:{1},TargetAddress:{2}", ds.Name, shobj.Name, rngtarget.Address[Type.Missing]));
				// A cache that is not external cannot take a new recordset. The old table is
				// therefore cleared and pobj is set to null, so that the creation branch rebuilds
				// it.
				if (pobj != null && pobj.SourceType != XlPivotTableSourceType.xlExternal)
				{	//피봇테이블에 페이지 필드가 등록되어 있으면 커서위치에서 2행 커서행으로 페이지 필드 캐럿 이동, 등록되어 있지 않으면 기존 사용자 셀 위치로 복원
					try
					{
						// The anchor moves to the first cell of the old table, and up two rows
						// when there are no page fields. For example, a body starting at B7 puts
						// the anchor at B5, and the new pivot is placed again at B7.
						rngtarget = ptobj.TableRange2[1];
						var pageField = ptobj.PageFields;
						if (pageField.Count <= 0) rngtarget = rngtarget.Offset[-2];
					}
					catch
					{}
					ptobj.TableRange2.Clear();		//File Improt 의 경우에는 데이터 셋이 변경되어 PivotCache 를 초기화 해야 함으로 기존 PivotTable 을 제거함
					pobj = null;
				}

				if (pobj == null)
				{
					//기존 출력 영역을 정리
					string previousAddress = (string)InvokeHelper.GetPropertyValue(dsref, "OutputRangeAddress");
					// Previous output is cleared only when an address was stored. A bad address is
					// ignored.
					if (!string.IsNullOrEmpty(previousAddress))
					{
						Microsoft.Office.Interop.Excel.Range rngBynaryCheck = null;
						try
						{
							rngBynaryCheck = shobj.Range[previousAddress];
							ClearOutputData(rngBynaryCheck);
						}
						catch
						{ }
						finally
						{
							if (rngBynaryCheck != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngBynaryCheck);
						}
					}

					pcsobj = wbobj.PivotCaches();
					// An external cache takes the recordset directly, and the new table goes two
					// rows below the target under the reference's pivot name.
					pobj = pcsobj.Add(XlPivotTableSourceType.xlExternal);
					pobj.Recordset = objrs;
					rngoutput = rngtarget.Offset[2];
					ptobj = ptsobj.Add(pobj, rngoutput, vName);

					if (ptobj != null)
					{
						ptobj.SmallGrid = false;
						Microsoft.Office.Interop.Excel.PivotFields vflds = null;
						Microsoft.Office.Interop.Excel.PivotField vfld = null;
						Microsoft.Office.Interop.Excel.Range rngOutput = null;
						Microsoft.Office.Interop.Excel.Range rngWidth = null;

						try
						{
							// A layout failure is kept in exceptionMessage so the table is still
							// sized and styled before finally raises it.
							try
							{
								//피봇테이블 레이아웃 설정
								PivotTableLayout(ptobj, ds);
							}
							catch (Exception ex)
							{
								exceptionMessage = ex.Message;
							}

							//컬럼 그룹 출력영역
							rngOutput = ptobj.TableRange1;
							// The columns of the table body are autofitted to the data that was
							// just written.
							rngWidth = rngOutput.EntireColumn;
							rngWidth.AutoFit();

							// The style macro runs only when the common module is loaded. A
							// failure in the macro is logged and does not stop the write.
							bool IsCommonModuleLoad = (bool)InvokeHelper.GetPropertyValue(viewModel, "IsCommonModuleLoad");
							if (IsCommonModuleLoad)
							{
								try
								{
									InvokeHelper.InvokeMethod(viewModel, "MacroCall", new object[] { "Mtx_Pivot_Set_Style" });
								}
								catch (Exception ex)
								{
									MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
								}
							}

						}
						catch (Exception ex)
						{
							MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
						}
						finally
						{
							if (rngOutput != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngOutput);
							if(rngWidth != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngWidth);
							if (vfld != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(vfld);
							if (vflds != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(vflds);

						}
					}
				}
				else
				{
					MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Debug, "Calcfield recover Init Start"); 

					//ReCalc Field Restore(MS BUG)
					Dictionary<PivotField, string> calcField = new Dictionary<PivotField, string>();
					try
					{
						Microsoft.Office.Interop.Excel.CalculatedFields pCfs = ptobj.CalculatedFields();
						for (int cIndex = 1; cIndex <= pCfs.Count; cIndex++)
							calcField.Add(pCfs.Item(cIndex), pCfs.Item(cIndex).StandardFormula);
					}
					catch (Exception ex)
					{
						MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Error, string.Format("Calcfield recover init error {0}", ex.ToString()));
					}
					MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Debug, "Calcfield recover Init End");

					//피봇캐쉬 오류보정_MS BUG
					pobj.Recordset = objrs;
					try
					{
						pobj.MissingItemsLimit = XlPivotTableMissingItems.xlMissingItemsNone;
					}
					catch{ }
					pobj.Refresh();

					MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Debug, string.Format("Calcfield recover Start Cnt : {0}", calcField.Count));

					try
					{	//ReCalc Field Restore(MS BUG)
						foreach (KeyValuePair<PivotField, string> pField in calcField)
						{
							MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Debug, string.Format("fld :{0}, formula : [{1}]", pField.Key.Name, pField.Value));
							try
							{
								pField.Key.StandardFormula = pField.Value;
							}
							catch (Exception ex)
							{
								MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Error, ex.ToString());
							}
						}
					}
					catch(Exception ex)
					{
						MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Error, string.Format("Calcfield recover error {0}", ex.ToString()));
					}
					finally
					{
						MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Debug, "Calcfield recover End");
					}

					//ReSet Option with META Source
					DataOutputProperty outPropety = (DataOutputProperty)InvokeHelper.GetPropertyValue(dsref, "OutputProperty");
					// For iMETA sources with a pending layout reset, the layout is applied again
					// in refresh mode, which leaves the data field's orientation as it is.
					if (ds.SourceType == enDataSourceType.iMETA && outPropety.ResetPivotLayout)
					{
						PivotTableLayout(ptobj, ds, true);
						outPropety.ResetPivotLayout = false;
					}
				}

				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Performance, string.Format("#PIVOT_CACHE_REFRESH_END#DatasetName:{0},SheetName:{1},TargetAddress:{2}", ds.Name, shobj.Name, rngtarget.Address[Type.Missing]));

				if (ptobj != null)
				{
					// The stored output address is TableRange1, which does not include page
					// fields.
					rngoffset = ptobj.TableRange1;
					InvokeHelper.SetPropertyValue(dsref, "OutputRangeAddress", rngoffset.Address[Type.Missing]);
				}

				// The anchor cell is emptied. It may be the cell that was moved earlier from the
				// old table's position.
				try
				{
					//Clear Cell Value. 
					rngtarget.Value2 = "";
				}
				catch
				{}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
				exceptionMessage = ex.Message;
			}
			finally
			{
				if (rngoffset != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngoffset);
				if (rngoutput != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngoutput);
				if (pobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pobj);
				if (ptobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ptobj);
				if (ptsobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ptsobj);
				if (pcsobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pcsobj);
				if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
				if (wbobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(wbobj);
				// The message becomes a new Exception, so WriteDataset logs and raises it without
				// the original type or stack trace.
				if (!string.IsNullOrEmpty(exceptionMessage))
					throw new Exception(exceptionMessage);  //Pivot 처리 후 Exception 처리
			}
		}

		/// <summary>
		/// Builds the pivot layout from meta items in these steps: hide the current data fields,
		/// move each meta item's field into the data area with its function, caption, position and
		/// format, add the row, column and page fields, add calculated fields, and finally, on a
		/// first build, move the values field to the columns.
		/// </summary>
		private void PivotTableLayout(Microsoft.Office.Interop.Excel.PivotTable pt, DatasetModel ds, bool isRefresh = false)
		{
			Microsoft.Office.Interop.Excel.PivotFields vflds = null;
			Microsoft.Office.Interop.Excel.PivotField vfld = null;
			Microsoft.Office.Interop.Excel.PivotItem vItem = null;

			var matrixProp = (MatrixProperty)InvokeHelper.GetPropertyValue(_xlmodule, "Property");
			try
			{
				//Reset Fields Layout from hidden
				vflds = pt.DataFields;

				// Hiding a field that cannot be hidden is logged at debug level and skipped.
				for (int i = 1; i <= vflds.Count; i++)
				{
					try
					{
						vfld = vflds.Item(i);
						vfld.Orientation = XlPivotFieldOrientation.xlHidden;
					}
					catch (Exception)
					{
						MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "Skip Pivot data hidden");
					}
				}

				object fieldIndex = Type.Missing;
				object fieldDescTotal = Type.Missing;
				object fieldItems = Type.Missing;
				List<MetaItemBase> metaItems = null;
				// GetItemArray fills the row, column and page arrays passed to AddFields below,
				// and the list of data-area meta items.
				DatasetModel.GetItemArray(ds, ref fieldIndex, ref fieldDescTotal, ref fieldItems, ref metaItems);

				vflds = pt.PivotFields();

				// Maps each field's SourceName to its Caption. A duplicate SourceName stops the
				// map at that point.
				Dictionary<string, string> fieldCaption = GetPivotSourceFields(vflds);
				string lastCaption = "";

				for (int idx = 0; idx < metaItems.Count; idx++)
				{
					MetaItemBase item = metaItems[idx];

					// A field is looked up first through its FormatDescription as a source name.
					// If it is not found, the loop falls back to the raw Description used as a
					// field name.
					if (fieldCaption.ContainsKey(item.FormatDescription))
					{
						vfld = GetPivotFieldFromName(ref vflds, fieldCaption[item.FormatDescription]);
						lastCaption = item.FormatDescription;
					}

					if (vfld == null)
					{// Pivot Name 이 정확하지 않은 경우
						vfld = GetPivotFieldFromName(ref vflds, item.Description);
						lastCaption = item.Description;
					}

					// Only fields found by either lookup are configured. Unmatched items are
					// skipped without logging.
					if (vfld != null)
					{
						//Data Field 로 이동 및 InnerCaption 수정
						if (vfld.Orientation != XlPivotFieldOrientation.xlDataField)
						{
							vfld.Orientation = XlPivotFieldOrientation.xlDataField;
							// The meta group function is converted to an Excel consolidation
							// function through GetGroupFunction.
							vfld.Function = GetGroupFunction(item.GroupFunction);    //meta Property set from group function
							try
							{
								string caption = item.Description;
								if (!string.IsNullOrEmpty(item.CaptionDesc)) caption = item.CaptionDesc;
								vItem = pt.DataPivotField.PivotItems(vfld.Caption);
								// When the bit with value 8 of EnableFeature is set, the data
								// caption becomes the name that was used to find the field,
								// instead of CaptionDesc or Description.
								if ((matrixProp.EnableFeature & 8) > 0) caption = lastCaption;
								//CaptionDesc
								if (vItem != null) vItem.Caption = caption;
							}
							catch (Exception ex)
							{
								MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
							}
							//Set Work Position                               //meta Property set from orders
							vfld.Position = idx + 1;
						}
						// The position follows meta order (idx + 1) and is set only for fields
						// just moved into the data area. Fields that were already there only get
						// their number format.
						SetPivotFieldFormat(ref vfld, item.DefaultFormat);
						//Release vfld
						System.Runtime.InteropServices.Marshal.ReleaseComObject(vfld);
						vfld = null;
					}
				}

				//Set Fields From SQL
				if (!string.IsNullOrEmpty(matrixProp.LanguageServiceURL))
				{
					// A non-empty LanguageServiceURL routes field placement through
					// PivoTableHelper with the meta layout. Otherwise the same arrays go straight
					// to AddFields.
					PivoTableHelper pHelper = new PivoTableHelper(pt, ds.MetaLayout);
					pHelper.AddFields(pt, fieldIndex, fieldDescTotal, fieldItems);
					pHelper.Dispose();
				}
				else
					pt.AddFields(fieldIndex, fieldDescTotal, fieldItems);

				if (ds.MetaLayout != null)
				{//Calc Field Set
					Microsoft.Office.Interop.Excel.CalculatedFields pfs = pt.CalculatedFields();
					Microsoft.Office.Interop.Excel.PivotField pfld = null;
					foreach (MetaItemBase item in ds.MetaLayout.DataItems)
					{
						// Only calculated and merged items that have formula items become pivot
						// calculated fields.
						if (item.Type == enMetaItemType.CalcField || item.Type == enMetaItemType.mergedField)
						{
							//Remove Not Data field/ Calcr Field Before
							if(item.FormulaItems != null)
							{
								//Calculated Data Item replace MS Syntax
								string formula = ParseMetaFormulaToPivotFormula(item.FormulaEx, item.FormulaItems);

								try
								{
									// If a field named item.Name already exists and is calculated,
									// it is kept, and continue still runs the finally release. A
									// field that exists but is not calculated is renamed to
									// item.Code, which frees item.Name for the new calculated
									// field.
									pfld = pt.PivotFields(item.Name);
									if (pfld.IsCalculated)
									{
										//if from meta sourec data set continue
										continue;
									}
									pfld.Name = item.Code;          //개체명 출력 변경으로 인하여 Pivot 에서는 기존 Rea Column or Calc Column 간 Code 를 보유하도록 변경 CaptionDesc 체계에 포함됨
								}
								catch (Exception)
								{
									MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("pivotField check {0}", item.Name));
								}
								finally {
									if (pfld != null)
										System.Runtime.InteropServices.Marshal.ReleaseComObject(pfld);
								}

								// The converted formula is prefixed with "=" and added with the
								// standard-formula flag set to true. For example, "('Amount') /
								// ('Qty')" becomes "=('Amount') / ('Qty')".
								pfld = pfs.Add(item.Name, String.Format("={0}", formula), true);
								if (pfld != null)
								{
									//Calculated Data Item Position 설정
									pfld.Orientation = XlPivotFieldOrientation.xlDataField;
									SetPivotFieldFormat(ref pfld, item.DefaultFormat);

									try
									{
										// A caption that Excel rejects is logged at debug level,
										// and the field keeps its default caption.
										if (!string.IsNullOrEmpty(item.CaptionDesc)) pfld.Caption = item.CaptionDesc;
									}
									catch (Exception ex)
									{ //Setting Special Char Lang caption
										MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("PivotDataField langset {0} {1} {2}",item.Name, item.LanguageCode, ex.ToString()));
									}
									
									System.Runtime.InteropServices.Marshal.ReleaseComObject(pfld);
									pfld = null;
								}
								else
								{
									MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("Pivot Calc Field Add Error {0} formula : [{1}]", item.Name, formula));
								}
							}
						}
					}
					if (pfs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pfs);
				}
				// On a first build with more than one data item, the values field moves to the
				// column area. Refresh mode leaves it as it is.
				if (!isRefresh)
				{//Data Field Position on Column // Refresh 가 아닌 경우(WritePivot without sql)
					if (metaItems.Count > 1)
					{
						try
						{
							vfld = pt.DataPivotField;
							vfld.Orientation = XlPivotFieldOrientation.xlColumnField;
						}catch(Exception ex)
						{
							MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("DataField orientation err {0}", ex.ToString()));
						}
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
				throw ex;
			}
			finally
			{
				if (vfld != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(vfld);
				if (vflds != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(vflds);

			}
		}

		/// <summary>
		/// Returns a map from each pivot field's SourceName to its Caption. Any error, such as a
		/// repeated SourceName, is logged and the entries gathered so far are returned.
		/// </summary>
		public static Dictionary<string,string> GetPivotSourceFields(PivotFields flds)
		{
			Dictionary<string, string> rt = new Dictionary<string, string>();
			try
			{
				for (int i = 1; i <= flds.Count; i++)
				{
					PivotField field = flds.Item(i);
					rt.Add(field.SourceName, field.Caption);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Error, ex.ToString());
			}
			return rt;
		}

		/// <summary>
		/// Applies a number format to a pivot field only when the format is non-empty. A rejected
		/// format is logged with the field name.
		/// </summary>
		public static void SetPivotFieldFormat(ref PivotField fld, string defaultFormat)
		{
			try
			{	//Set Field NumberFormat with meta format
				if (!string.IsNullOrEmpty(defaultFormat))
				{
					fld.NumberFormat = defaultFormat;
				}
			}
			catch(Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("pivot field format err {0} {1} {2}",fld.Name, defaultFormat, ex.ToString()));
			}
		}


		/// <summary>
		/// SQL 에서 변수에 대한 식을 MS Excel Syntax 에 맞는 식으로 Parse 함
		/// </summary>
		/// <param name="formula">MetaData Formula</param>
		/// <param name="fitems">MetaItems</param>
		/// <returns></returns>
		public static string ParseMetaFormulaToPivotFormula(string formula, MetaItemCollection fitems)
		{
			// Converts a meta formula into pivot syntax. It keeps only the text after the "<@!@>"
			// separator when the separator is not at position 0, upper-cases the text, removes
			// aggregate names that come before "(", and replaces each "[CODE]" with the item's
			// FormatDescription in single quotes. For example, "sum([amt])/count([qty])" becomes
			// "('Amount')/('Qty')". Any exception, such as a null formula, returns an empty
			// string.
			string formulaOut = "";

			try
			{
				var sqlIndex = formula.IndexOf("<@!@>");
				if (0 < sqlIndex) formula = formula.Substring(sqlIndex + 5);     //SQLEditor 구분자 이후 출력

				formula = formula.ToUpper();
				string[] functions = { "SUM", "AVERAGE", "COUNT", "MIN", "MAX" };

				if (fitems != null)
				{
					// The pattern matches SUM, AVG, COUNT, MAX or MIN followed by "(", with
					// optional whitespace between. AVERAGE is not matched.
					string pattern = @"(?:SUM|AVG|COUNT|MAX|MIN)(?:\s+\(|\()";
					formula = System.Text.RegularExpressions.Regex.Replace(formula,pattern, "(");

					foreach (MetaItemBase item in fitems)
					{
						//Caption => Source Field 변환
						string src = item.FormatDescription;
						// The formula has already been upper-cased, so the code is upper-cased
						// here too. The inserted source name keeps its own case.
						formula = formula.Replace(string.Format("[{0}]", item.Code.ToUpper()), string.Format("'{0}'", src));
					}

					formula = formula.Replace("\n", " ");
					formula = formula.Replace("\r", "");
				}
				formulaOut = formula;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			return formulaOut;
		}

		/// <summary>
		/// Returns the named pivot field, or null when Item throws because no field has that name.
		/// </summary>
		private static Microsoft.Office.Interop.Excel.PivotField GetPivotFieldFromName(ref Microsoft.Office.Interop.Excel.PivotFields pfs, string name)
		{
			Microsoft.Office.Interop.Excel.PivotField retValue = null;
			try
			{
				retValue = pfs.Item(name);
			}
			catch (Exception ex)
			{
				//할당되지 못한 필드일 경우 예외 발생
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, ex.ToString());
			}
			return retValue;
		}

		/// <summary>
		/// Starting one row below the "_basepoint_" cell, this scans down the same column until the
		/// first empty cell. It collects cells whose text contains "CTL_" followed by the dataset
		/// name and "_". It then deletes the defined names on the first three columns of those rows
		/// and deletes the rows themselves. Errors are logged.
		/// </summary>
		public static void RemoveControlParamInfo(ref Microsoft.Office.Interop.Excel.Worksheet shParam, DatasetModel ds)
		{
			Microsoft.Office.Interop.Excel.Application xlAPP = null;
			Microsoft.Office.Interop.Excel.Range rngBase = null;
			Microsoft.Office.Interop.Excel.Range rng = null;
			Microsoft.Office.Interop.Excel.Range rngDeletes = null;
			Microsoft.Office.Interop.Excel.Range rngDelete = null;

			List<string> rcsIndex = new List<string>();

			try
			{
				xlAPP = shParam.Application;
				rngBase = shParam.Range["_basepoint_"];
				// The match is a plain substring test. For a dataset "Sales", "CTL_Sales_Region"
				// matches but "CTL_Sales2_Region" does not.
				string indexString = string.Format("CTL_{0}_", ds.Name);

				int offsetIndex = 1;
				while (true)
				{
					rng = rngBase.Offset[offsetIndex, 0];
					string curName = Convert.ToString(rng.Value2);

					if (string.IsNullOrEmpty(curName))
					{//return if cell has no data
						break;
					}

					if (!string.IsNullOrEmpty(curName) && 0 <= curName.IndexOf(indexString))
					{//after match
						// Union of a cell with itself starts the collected range. Each later match
						// is added to it.
						if (rngDeletes == null) rngDeletes = xlAPP.Union(rng, rng);
						else rngDeletes = xlAPP.Union(rngDeletes, rng);
					}

					System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
					rng = null;
					offsetIndex++;
				}

				if (rngDeletes != null)
				{
					rngDelete = rngDeletes.Resize[Type.Missing, 3];

					//Delete Defined Range
					foreach (Microsoft.Office.Interop.Excel.Range rg in rngDelete)
					{
						Microsoft.Office.Interop.Excel.Name nm = null;
						try
						{
							// Reading Name throws when the cell has no defined name, and those
							// cells are skipped.
							nm = rg.Name;
						}
						catch
						{}

						if (nm != null)
						{
							nm.Delete();
						}
					}

					rngDeletes.EntireRow.Delete();
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (xlAPP != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(xlAPP);
				if (rngBase != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngBase);
				if (rngDeletes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngDeletes);
			}
		}

		/// <summary>
		/// Returns true when some key in vars is a strictly shorter suffix of the control name. For
		/// example, the key "Region" matches "CTL_Sales_Region", but a key as long as the name
		/// never matches.
		/// </summary>
		private static bool IsContainVariable(string ctlName, Dictionary<string, MetaControlItem> vars)
		{
			bool retValue = false;

			foreach (KeyValuePair<string,MetaControlItem> pair in vars)
			{
				if (pair.Key.Length < ctlName.Length)
				{
					if (ctlName.Substring(ctlName.Length - pair.Key.Length) == pair.Key)
					{
						retValue = true;
						break;
					}
				}
			}

			return retValue;
		}

		/// <summary>
		/// Removes the dataset's control-info rows whose control name has no matching variable in
		/// vars. A row is kept if any of its cells carries a defined name that is a key in vars,
		/// and the unmatched names on the removed rows are deleted. Returns true only when rows
		/// were deleted.
		/// </summary>
		public static bool RemoveControlInfo(int ctlVersion, ref Microsoft.Office.Interop.Excel.Worksheet shCinfo, DatasetModel ds, Dictionary<string,object> headers, Dictionary<string,MetaControlItem> vars)
		{
			bool hasRemove = false;
			Microsoft.Office.Interop.Excel.Application xlAPP = null;
			Microsoft.Office.Interop.Excel.Range rngBase = null;
			Microsoft.Office.Interop.Excel.Range rng = null;
			Microsoft.Office.Interop.Excel.Range rngDeletes = null;
			Microsoft.Office.Interop.Excel.Range rngTarget = null;
			Microsoft.Office.Interop.Excel.Range rngDelete = null;

			List<long> vItems = new List<long>();

			try
			{
				xlAPP = shCinfo.Application;
				rngBase = shCinfo.Range["_basepoint_"];
				string indexString = string.Format("CTL_{0}_", ds.Name);
				string filterPostfix = "_Label";

				int offsetIndex = 1;
				while (true)
				{
					// The name column comes from the headers map, used as a column offset from the
					// "_basepoint_" cell.
					rng = rngBase.Offset[offsetIndex, headers[enControlInfoColumn.Name.ToString()]];
					string curName = Convert.ToString(rng.Value2);

					if (string.IsNullOrEmpty(curName))
					{//return if cell has no data
						break;
					}

					if (!string.IsNullOrEmpty(curName) && 0 <= curName.IndexOf(indexString))
					{//after match
						// "_Label" is removed before the suffix test, so a label row is judged by
						// its variable's name.
						string varName = curName.Replace(filterPostfix, "");			//Deprecated filter variable migration
						if (!IsContainVariable(varName,vars))
						{
							vItems.Add((long)rng.Row);
							if (rngDeletes == null) rngDeletes = xlAPP.Union(rng, rng);
							else rngDeletes = xlAPP.Union(rngDeletes, rng);
						}

					}

					System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
					rng = null;
					offsetIndex++;
				}

				if (rngDeletes != null)
				{
					foreach (Microsoft.Office.Interop.Excel.Range rr in rngDeletes)
					{
						// The width checked across each candidate row is the Style member's value
						// of the column enum for the given version.
						if (ctlVersion == 1) rngTarget = rr.Resize[Type.Missing, enControlInfoColumn.Style];
						else rngTarget = rr.Resize[Type.Missing, enControlInfoColumnV2.Style];

						foreach (Microsoft.Office.Interop.Excel.Range rg in rngTarget)
						{
							Microsoft.Office.Interop.Excel.Name nm = null;
							bool exists = false;
							try
							{
								nm = rg.Name;
								if (vars.ContainsKey(nm.Name)) exists = true;
							}
							catch
							{}

							// A cell whose defined name is a variable keeps its whole row, by
							// taking that row out of the delete list. Its name is also kept.
							if (exists) vItems.Remove((long)rg.Row);
							//Global name delete
							if (nm != null)
							{
								if(!exists) nm.Delete();
								System.Runtime.InteropServices.Marshal.ReleaseComObject(nm);
							}
						}
					}

					if (rngDeletes != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(rngDeletes);
						rngDeletes = null;
					}

					// Rows are rebuilt from their stored row numbers, so that only rows still
					// listed are deleted in one step.
					foreach (long vItem in vItems)
					{
						rngDelete = shCinfo.Rows[vItem];
						if (rngDeletes == null) rngDeletes = xlAPP.Union(rngDelete, rngDelete);
						else rngDeletes = xlAPP.Union(rngDeletes, rngDelete);
						if (rngDelete != null)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject(rngDelete);
							rngDelete = null;
						}
					}

					if (rngDeletes != null)
					{
						hasRemove = true;
						rngDeletes.EntireRow.Delete();
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (xlAPP != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(xlAPP);
				if (rngBase != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngBase);
				if (rngDeletes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngDeletes);
				if (rngTarget != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngTarget);
			}
			return hasRemove;
		}

		/// <summary>
		/// 다국어 시트의 C 시트에 있는 데이터 언어명을 수정함(Filter)
		/// </summary>
		/// <param name="wbobj"></param>
		/// <param name="ds"></param>
		/// <param name="layout"></param>
		/// <param name="languageTable"></param>
		public static void SetConditionLanguage(Workbook wbobj, DatasetModel ds, MetaLayoutArgs layout, Dictionary<string,string> languageTable)
		{
			// Sets the caption next to each filter item's label on sheet "C1" from the language
			// table. When the sheet does not exist, the method logs and returns. Items without a
			// LanguageCode, without a label cell, or without a non-empty translation are left
			// unchanged.
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			Microsoft.Office.Interop.Excel.Range rng = null;
			Microsoft.Office.Interop.Excel.Range rngCondition = null;

			try
			{
				try
				{
					shobj = wbobj.Sheets["C1"];
				}
				catch
				{	//12.05.17 function 추가로 인하여 다국어 시트가 없어도 동작해야 함
					MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "ExcelSheetViewModel.SetConditionLanguage Not Found C1 Sheet");
					if (rng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
					if (rngCondition != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngCondition);
					if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
					return;
				}

				foreach (MetaItemBase item in layout.AllFilterItems)
				{
					if (!String.IsNullOrEmpty(item.LanguageCode))
					{
						// Label cells are found by "LBL" followed by the control name that
						// MetaControlItem generates for this dataset and item.
						string lblIndex = "LBL" + MetaControlItem.GetControlName(ds, item);     //With variable control generator method

						rng = shobj.Cells.Find(lblIndex);
						if (rng != null)
						{
							// The caption cell is one column to the right of the label cell.
							rngCondition = rng.Offset[Type.Missing, 1];
							if (rngCondition != null)
							{
								if (languageTable.ContainsKey(item.LanguageCode) && !String.IsNullOrEmpty(languageTable[item.LanguageCode]))
									rngCondition.Value = languageTable[item.LanguageCode];
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (rng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
				if (rngCondition != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngCondition);
				if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
			}
		}

		/// <summary>
		/// Pivot Sheet Drillto Detail 2 method
		/// </summary>
		/// <param name="shobj"></param>
		/// <returns></returns>
		public static bool IsDrilltoDetailSheet(Microsoft.Office.Interop.Excel.Worksheet shobj)
		{
			// A sheet counts as a drill-to-detail sheet when A1 holds exactly the marker text that
			// PivotDrilltoDetail writes there.
			bool retValue = false;

			try
			{
				object drillToDetailSheet = shobj.Range["A1"].Value2;
				
				if (drillToDetailSheet != null && drillToDetailSheet.GetType() == typeof(string))
				{
					string bynaryValue = shobj.Range["A1"].Value2;
					if (bynaryValue == LanguageManager.msgDrillToDetail)
					{
						retValue = true;
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, ex.ToString());
			}

			return retValue;
		}

		/// <summary>
		/// 출력하고 Delete 해야 할 Range 영역을 획득함(주로, 리스트성 데이터 출력에 사용함)
		/// </summary>
		/// <param name="rngBase">Base Range</param>
		/// <param name="rngOutput">Delete Target RNG</param>
		/// <param name="colCount">Get Out Column Count</param>
		/// <param name="rowCount">Get Out Row Count</param>
		public static void GetListOutputRange(Microsoft.Office.Interop.Excel.Range rngBase, ref Microsoft.Office.Interop.Excel.Range rngOutput, ref object colCount, ref object rowCount)
		{
			Microsoft.Office.Interop.Excel.Range rngCurrent = null;
			try
			{
				// Same arithmetic as in ClearDataset. A base of C5 in a region of B3:F10 gives 4
				// columns and 6 rows, so rngOutput is C5:F10. On failure rngOutput is left
				// unchanged.
				rngCurrent = rngBase.CurrentRegion;
				colCount = rngCurrent.Column + rngCurrent.Columns.Count - rngBase.Column;
				rowCount = rngCurrent.Row + rngCurrent.Rows.Count - rngBase.Row;
				colCount = (int)colCount > 0 ? colCount : Type.Missing;
				rowCount = (int)rowCount > 0 ? rowCount : Type.Missing;

				rngOutput = rngBase.Resize[rowCount, colCount];
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (rngCurrent != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngCurrent);
			}
		}

		/// <summary>
		/// 레인지가 피봇테이블에 포함되는지 확인함(주로 드릴다운에 사용함)
		/// </summary>
		/// <param name="rng">체크하고자 하는 레인지</param>
		/// <param name="pivotRange">피벗 테이블 레인지 타입</param>
		/// <returns>true/false(True 이면 해당 레인지는 피봇테이블 영역입니다)</returns>
		public static bool IsPivotRange(Microsoft.Office.Interop.Excel.Range rng, enPivotRange pivotRange)
		{
			// Returns true when rng overlaps the chosen part of any pivot table on rng's sheet. It
			// stops at the first overlap, and an exception ends the scan with the result found so
			// far.
			bool retValue = false;
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			Microsoft.Office.Interop.Excel.PivotTables ptables = null;
			Microsoft.Office.Interop.Excel.PivotTable pt = null;
			Microsoft.Office.Interop.Excel.Application xlApp = null;
			Microsoft.Office.Interop.Excel.Range rngIntersect = null;
			Microsoft.Office.Interop.Excel.Range rngpivot = null;

			MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "IsPivotRange START");
			try
			{
				xlApp = rng.Application;
				shobj = (Microsoft.Office.Interop.Excel.Worksheet)rng.Parent;
				ptables = shobj.PivotTables();

				for (long pivotIndex = 1; pivotIndex <= ptables.Count; pivotIndex++)
				{
					pt = ptables.Item(pivotIndex);

					switch (pivotRange)
					{
						case enPivotRange.enPageRange:
							rngpivot = pt.DataBodyRange;
							break;
						case enPivotRange.enColumnRange:
							rngpivot = pt.ColumnRange;
							break;
						case enPivotRange.enRowRange:
							rngpivot = pt.RowRange;
							break;
						case enPivotRange.enDataBodyRange:
							rngpivot = pt.DataBodyRange;
							break;
						case enPivotRange.enPivotTableRange:
							rngpivot = pt.TableRange2;
							break;
					}

					rngIntersect = xlApp.Intersect(rng, rngpivot);

					if (rngIntersect != null)
					{
						retValue = true;
						System.Runtime.InteropServices.Marshal.ReleaseComObject(rngIntersect);
						rngIntersect = null;
						break;
					}
					else if (rngpivot != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(rngpivot);
						rngpivot = null;
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
				if (ptables != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ptables);
				if (pt != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pt);
				if (xlApp != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(xlApp);
				if (rngIntersect != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngIntersect);
				if (rngpivot != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngpivot);
			}
			return retValue;
		}

		/// <summary>
		/// 피봇테이블 타입인 셀의 경우 PivotTable 영역을 획득해서 넘깁니다.
		/// C# 에서는 string word = coll[i] as String 의 패턴으로 CAST UP를 시킬 수 있으나 어노테이션에 의해 지정된 타입이
		/// Explicit Casted 되지 않는 Interface 의 File Cast 는 불가능한 형태로 보이며, 오류 생존을 위해 ref 타입의 체계로 수정해
		/// 예외 사항을 수정
		/// </summary>
		/// <param name="pt">피봇테이블</param>
		/// <param name="rng">피봇테이블 Range</param>
		public static void GetPivotTableRange(Microsoft.Office.Interop.Excel.PivotTable pt, ref Microsoft.Office.Interop.Excel.Range rng)
		{
			// Sets rng to the full pivot range. When there are no page fields, the range is
			// extended two rows upward to include the target rows that WritePivotData reserves.
			// For example, TableRange2 B7:F20 becomes B5:F20. A null pivot or any failure leaves
			// rng unchanged.
			Microsoft.Office.Interop.Excel.Range rngPivot = null;
			Microsoft.Office.Interop.Excel.PivotFields flds = null;
			try
			{
				if (pt == null) return;

				rngPivot = pt.TableRange2;
				flds = pt.PageFields;

				if (flds.Count <= 0) rngPivot = rngPivot.Offset[-2].Resize[rngPivot.Rows.Count + 2];

				rng = rngPivot;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (flds != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(flds);
			}
		}

		/// <summary>
		/// 선택영역이 피봇테이블 영역일 경우 Drill To Detail 로 변경함
		/// </summary>
		/// <param name="property">XL Property</param>
		/// <param name="shobj">WorkSheet</param>
		/// <returns>정상 수행 여부</returns>
		public static bool PivotDrilltoDetail(MatrixProperty property, Microsoft.Office.Interop.Excel.Worksheet shobj)
		{
			// Turns a drill-to-detail sheet into a formatted list. Nothing changes when A1 is
			// empty. Otherwise it inserts a narrow column and two rows, writes the marker into A1,
			// freezes the top three rows, hides headings and gridlines, and turns on AutoFilter on
			// the data's first cell. ScreenUpdating is switched back on in finally.
			bool returnValue = false;

			Microsoft.Office.Interop.Excel.Application xlApp = null;
			Microsoft.Office.Interop.Excel.Range rngCheck = null;
			Microsoft.Office.Interop.Excel.Range rngIntersect = null;
			Microsoft.Office.Interop.Excel.Range rngAutoFilter = null;
			Microsoft.Office.Interop.Excel.Window xlWindow = null;

			try
			{
				//피봇테이블 영역이면 Sheet A,1 에 DrillToDetail 명칭이 있는지 확인하고 권한을 획득합니다.
				xlApp = shobj.Application;
				xlApp.ScreenUpdating = false;
				rngCheck = shobj.Range["A1"];

				if (rngCheck.Value == null)
				{
					returnValue = false;
					//no pivot data. skip
				}
				else
				{
					//Add Drill to Detail sheet at left shift
					shobj.Range["A:A"].Insert(XlInsertShiftDirection.xlShiftToRight);
					shobj.Range["A:A"].ColumnWidth = 2.2;
					// After the column and row insertions, the old A1 has moved to B3, which is
					// where the AutoFilter is applied.
					shobj.Range["1:2"].Insert(XlInsertShiftDirection.xlShiftDown);
					shobj.Range["1:1"].RowHeight = 20;
					shobj.Range["A1"].Value2 = LanguageManager.msgDrillToDetail;

					xlWindow = shobj.Application.ActiveWindow;
					// With A4 selected, FreezePanes freezes rows 1 to 3 in the active window, so
					// the sheet needs to be active.
					shobj.Range["A4"].Select();
					xlWindow.FreezePanes = true;       //FreezeRow
					xlWindow.Zoom = 100;
					xlWindow.DisplayHeadings = false;
					xlWindow.DisplayGridlines = false;
					rngAutoFilter = shobj.Range["B3"];
					InvokeHelper.InvokeMethod(rngAutoFilter, "AutoFilter", null);
					rngAutoFilter.Select();

					returnValue = true;
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (xlApp != null)
				{
					xlApp.ScreenUpdating = true;
					System.Runtime.InteropServices.Marshal.ReleaseComObject(xlApp);
				}
				if (rngCheck != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngCheck);
				if (rngAutoFilter != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngAutoFilter);
			}
			return returnValue;
		}
		/// <summary>
		/// Comment 처리
		/// </summary>
		/// <param name="rng">Comment 출력이 필요한 Range</param>
		public static void CheckComment(Microsoft.Office.Interop.Excel.Range rng)
		{
			// Hides the comment shown by the previous call and shows the comment of rng, if it has
			// one.
			try
			{
				if (_comment != null)
				{
					_comment.Visible = false;
					_comment = null;
				}

				_comment = rng.Comment;
				if (_comment != null) _comment.Visible = true;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Sheet back from worksheet that outputing data
		/// throw exception
		/// </summary>
		/// <param name="shobj">Excel WorkSheet</param>
		public static void SheetBack(Microsoft.Office.Interop.Excel.Worksheet shobj)
		{
			// Deletes the sheet with alerts turned off, so that Excel shows no confirmation
			// prompt. Errors are logged.
			Microsoft.Office.Interop.Excel.Application xlApp = null;
			try
			{
				xlApp = shobj.Application;

				xlApp.DisplayAlerts = false;
				shobj.Delete();
				xlApp.DisplayAlerts = true;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (xlApp != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(xlApp);
			}
		}

		/// <summary>
		/// Sheet Sorting - common method
		/// </summary>
		/// <param name="shobj">Sheet object</param>
		/// <param name="headerAddress">sort base address</param>
		public static void SheetSort(Microsoft.Office.Interop.Excel.Worksheet shobj, string headerAddress)
		{
			// Resolves headerAddress on the sheet and then shows the built-in special sort dialog.
			// An address that cannot be resolved throws first, so no dialog is shown.
			Microsoft.Office.Interop.Excel.Range rng = null;
			Microsoft.Office.Interop.Excel.Dialog v = null;
			Microsoft.Office.Interop.Excel.Application xlApp = null;

			try
			{
				xlApp = shobj.Application;
				rng = shobj.Range[headerAddress];

				v = xlApp.Dialogs[XlBuiltInDialog.xlDialogSortSpecial];

				if (v != null) v.Show();
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (xlApp != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(xlApp);
				if (v != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(v);
				if (rng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
			}
		}

		/// <summary>
		/// Data Header Add Textbox
		/// </summary>
		/// <param name="shobj">Printing Worksheet</param>
		/// <param name="height">Text Height</param>
		/// <param name="name">Textbox Object Name</param>
		/// <param name="contents">Textbox Value</param>
		public static void AddTextBox(Microsoft.Office.Interop.Excel.Worksheet shobj, double height, string name, string contents)
		{
			// Creates a named text box at the top-left of the sheet, or only replaces the text
			// when a shape with that name already exists.
			MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "AddTextBox START");

			Microsoft.Office.Interop.Excel.Shape shape = null;
			Microsoft.Office.Interop.Excel.Shapes shapes = null;
			Microsoft.Office.Interop.Excel.Font Font = null;
			Microsoft.Office.Interop.Excel.TextFrame TextFrame = null;
			Microsoft.Office.Interop.Excel.Characters Characters = null;
			object line = null;
			bool titleMode = false;
			shapes = shobj.Shapes;

			try
			{
				// Item throws when no shape has the name, and shape then stays null to trigger
				// creation.
				shape = shapes.Item(name);
			}
			catch (Exception)
			{
				//there is no shape
			}

			if (name.CompareTo("PrintTitle") == 0) titleMode = true;

			try
			{
				if (shape == null)
				{
					int left = 1;

					// The arguments go to AddTextbox in order: orientation, left, top, width and
					// height. The box starts 500 points wide, and AutoSize later fits it to the
					// text.
					shape = (Microsoft.Office.Interop.Excel.Shape)InvokeHelper.InvokeMethod(shapes, "AddTextbox", new object[] { left, (float)0, (float)0, (float)500, (float)height });
					shape.Left = 0;
					shape.Top = 0;
					shape.Name = name;

					TextFrame = shape.TextFrame;
					Characters = TextFrame.Characters();
					Characters.Text = contents;
					Font = Characters.Font;
					// "PrintTitle" boxes use a bold 12-point font. All other boxes use a regular
					// 10-point font.
					Font.Size = titleMode == true ? 12 : 10;
					Font.Bold = titleMode;
					Font.Strikethrough = false;
					Font.Superscript = false;
					Font.Subscript = false;
					Font.OutlineFont = false;
					Font.Shadow = false;
					Font.Underline = XlUnderlineStyle.xlUnderlineStyleNone;
					Font.ColorIndex = XlColorIndex.xlColorIndexAutomatic;

					TextFrame.AutoSize = true;

					line = InvokeHelper.GetPropertyValue(shape, "Line");
					InvokeHelper.SetPropertyValue(line, "Visible", 0);
				}
				else
				{
					TextFrame = shape.TextFrame;
					Characters = TextFrame.Characters();
					Characters.Text = contents;
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (line != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
				if (Characters != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Characters);
				if (Font != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Font);
				if (TextFrame != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(TextFrame);
				if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
				if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
			}
			MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "AddTextBox End");
		}

		/// <summary>
		///   시트명과 지정된 주소 문자열에서 Full Address 주소를 반환함
		/// </summary>
		/// <param name="sheetName">시트명</param>
		/// <param name="address">주소</param>
		/// <returns>Full Address</returns>
		public static string GetAddress(string sheetName, string address)
		{
			// Quotes the sheet name and adds the address, so "Data" and "A1:B2" give
			// "'Data'!A1:B2".
			return string.Format("'{0}'!{1}",sheetName,address);
		}

		/// <summary>
		/// Range 에 적용된 주소를 Name, Full Address 형태로 반환함
		/// </summary>
		/// <param name="rng">Range</param>
		/// <returns>주소</returns>
		public static string GetAddress(Microsoft.Office.Interop.Excel.Range rng)
		{
			// Returns the defined name when the range has one. Otherwise it returns the quoted
			// sheet name plus the absolute address, for example "'Data'!$A$1:$C$5". A null range
			// or any failure returns an empty string.
			string retValue = "";
			try
			{
				if (rng != null)
				{
					Microsoft.Office.Interop.Excel.Name nm = null;
					try
					{
						nm = rng.Name;
					}
					catch
					{
						//dynamic object has no name object
					}
					if (nm != null) retValue = nm.Name;
					else retValue = string.Format("'{0}'!{1}",rng.Parent.Name,rng.Address[Type.Missing]);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			return retValue;
		}

		/// <summary>
		/// Cell1,Cell2 에 적용된 Value2 를 object 로 반환함
		/// </summary>
		/// <param name="shobj">WorkSheet</param>
		/// <param name="Cell1">Start Cell</param>
		/// <param name="Cell2">End Cell</param>
		/// <returns>Value2</returns>
		public static object GetValue(Microsoft.Office.Interop.Excel.Worksheet shobj, object Cell1, object Cell2)
		{
			// Returns Value2 of the range from Cell1 to Cell2, which is a 2D array for more than
			// one cell, or null on failure.
			object retValue = null;
			Microsoft.Office.Interop.Excel.Range rngCheck = null;
			try
			{
				rngCheck = shobj.Range[Cell1, Cell2];
				retValue = rngCheck.Value2;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (rngCheck != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngCheck);
			}
			return retValue;
		}

		public static object GetValue(Microsoft.Office.Interop.Excel.Range rng, object offsetRow, object offsetColumn)
		{
			// Returns Value2 of the cell at the given offset from rng, or null on failure.
			object retValue = null;
			Microsoft.Office.Interop.Excel.Range rngcell = null;
			try
			{
				rngcell = rng.Offset[offsetRow, offsetColumn];
				retValue = rngcell.Value2;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (rngcell != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngcell);
			}
			return retValue;
		}

		public static Microsoft.Office.Interop.Excel.PivotTable GetPivotTableFromDatasetRef(object dsref)
		{
			// Looks for the pivot at the target cell, then two rows below it, then three rows
			// below. Each step runs only when the one before throws or finds nothing. If the
			// target or the three-row check fails, the pivot is looked up by the reference's pivot
			// name on the target sheet. It returns null when every attempt fails.
			Microsoft.Office.Interop.Excel.PivotTable retValue = null;
			Microsoft.Office.Interop.Excel.Worksheet shobj = null;
			Microsoft.Office.Interop.Excel.Range rngcheck = null;

			try
			{
				shobj = (Microsoft.Office.Interop.Excel.Worksheet)InvokeHelper.GetPropertyValue(dsref, "TargetSheet");
				try
				{
					//PIvotTable Sheet Check 3 Row Offset
					Microsoft.Office.Interop.Excel.Range tg = (Microsoft.Office.Interop.Excel.Range)InvokeHelper.GetPropertyValue(dsref, "Target");

					try
					{
						retValue = tg.PivotTable;
					}
					catch (Exception)
					{
						rngcheck = tg.Offset[2, Type.Missing];
					}
					
					if (retValue == null)
					{
						try
						{
							retValue = rngcheck.PivotTable;
						}
						catch
						{
							rngcheck = tg.Offset[3, Type.Missing];
							retValue = rngcheck.PivotTable;
						}
					}
				}
				catch
				{
					if (retValue == null)
					{
						string vName = (string)InvokeHelper.InvokeMethod(dsref, "GetPivotTableName", null);
						retValue = shobj.PivotTables(vName);
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, ex.ToString());
			}
			finally
			{
				if (rngcheck != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngcheck);
			}
			return retValue;
		}

		/// <summary>
		/// Writes the value's text form into the cell at the 1-based row and column. A null value
		/// or a bad position is logged.
		/// </summary>
		public static void SetRangeValue(Microsoft.Office.Interop.Excel.Worksheet sh, int row, int col, object value)
		{
			Microsoft.Office.Interop.Excel.Range rng = null;
			try
			{
				rng = sh.Cells[row, col];
				rng.Value2 = value.ToString();
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
			}
			finally
			{
				if (rng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
			}
		}

		/// <summary>
		/// Converts a meta group function into a pivot consolidation function. DistinctCount,
		/// DistinctCountAfter and None map to xlSum, FirstPeriod and LastPeriod map to xlUnknown,
		/// and any value not listed keeps xlCount.
		/// </summary>
		public static XlConsolidationFunction GetGroupFunction(enGroupFunc metaGroupFunction)
		{
			XlConsolidationFunction retValue = XlConsolidationFunction.xlCount;
			switch (metaGroupFunction)
			{
				case enGroupFunc.Avg:
					retValue = XlConsolidationFunction.xlAverage;
					break;
				case enGroupFunc.Count:
					retValue = XlConsolidationFunction.xlCount;
					break;
				case enGroupFunc.DistinctCount:
					retValue = XlConsolidationFunction.xlSum;
					break;
				case enGroupFunc.DistinctCountAfter:
					retValue = XlConsolidationFunction.xlSum;
					break;
				case enGroupFunc.FirstPeriod:
					retValue = XlConsolidationFunction.xlUnknown;
					break;
				case enGroupFunc.LastPeriod:
					retValue = XlConsolidationFunction.xlUnknown;
					break;
				case enGroupFunc.Max:
					retValue = XlConsolidationFunction.xlMax;
					break;
				case enGroupFunc.Min:
					retValue = XlConsolidationFunction.xlMin;
					break;
				case enGroupFunc.None:
					retValue = XlConsolidationFunction.xlSum;
					break;
				case enGroupFunc.Sum:
					retValue = XlConsolidationFunction.xlSum;
					break;
			}
			return retValue;
		}
	}
}
