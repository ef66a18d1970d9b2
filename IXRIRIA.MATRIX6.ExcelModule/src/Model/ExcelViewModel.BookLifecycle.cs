/*
 * Manages the lifecycle of Excel workbooks for the view model. It loads add-in workbooks from the
 * assembly directory, creates new books either blank or from a template downloaded through the
 * data source, closes and saves books, and starts the condition-panel flow after a book opens. New
 * can close the active book first when multiple workbooks are not enabled. It then wraps the
 * created Workbook in a BookModel held in Model.Books and raises load events. CloseBook reverses
 * this: it runs auto-close macros, closes the COM object, removes the BookModel from the model and
 * restores EnableEvents. Workbooks and Workbook references taken from ExcelApp are released with
 * Marshal.ReleaseComObject in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

using AddinExpress.XL;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule.Common;

using System.Windows;
using System.IO;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using System.Diagnostics;
using IXRIRIA.ZENRELIO.Core.Data;
using System.IO.Compression;
using System.Windows.Forms;
using IXRIRIA.MATRIX6.DesignerModule.Progress;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using System.Xml.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using System.Dynamic;
using MCV.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common.OLE32;
using System.Reflection;
using Microsoft.Win32;
using IXRIRIA.MATRIX.MultiLanguagePack;
using enDebugType = IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
	public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
	{
		#region Excel Control

		/// <summary>
		/// Builds an add-in path under the assembly directory and opens it at most once per session
		/// for the style and designer modules, using the IsStyleModuleLoad and IsCommonModuleLoad
		/// flags. The finally block runs even after a failure above. Whenever Property.ModuleName
		/// is set, it opens that workbook if needed and runs its Auto_Refresh macro.
		/// </summary>
		public virtual void OpenCommonModule(enCommonModule commonModule, string moduleName = "")
		{
			Workbooks wbs = null;
            try
            {
                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", commonModule.ToString(), "#OpenCommonModule_START#{0}", commonModule);
                // From here on the broker carries the current user code and language.
                _dsViewmodel.Broker.EncryptedUserCode = this.Property.EncryptedUserCode;
                _dsViewmodel.Broker.LanguageCode = this.Property.LanguageCode;

                wbs = this.ExcelApp.Workbooks;

                if (wbs != null)
                {
                    try
                    {
                        // The prefix ends in a backslash and the switch appends the file name,
                        // e.g. moduleStyle gives "<AssemblyDirectory>\iMTX_CSS.xlam". For
                        // moduleCustom, moduleName is appended as given, so an empty name leaves
                        // only the directory path.
                        string fileName = string.Format("{0}\\", MatrixProperty.AssemblyDirectory);

                        switch (commonModule)
                        {
                            case enCommonModule.moduleCustom:
                                fileName += moduleName;
                                break;
                            case enCommonModule.moduleDesigner:
                                // Only the exact code "jp" selects the Japanese add-in; any other
                                // code, including null, gets the default one.
                                if (Property.LanguageCode == "jp") fileName += "iMTXModule_jp.xlam";
                                else fileName += "iMTXModule.xlam";
                                break;
                            case enCommonModule.moduleStyle:
                                fileName += "iMTX_CSS.xlam";
                                break;
                        }

                        // The flag is set only after Open returns, so an Open that throws leaves
                        // it false and a later call tries again. The third Open argument is
                        // ReadOnly: designer mode opens the style add-in writable, other modes
                        // read-only.
                        if (commonModule == enCommonModule.moduleStyle && !IsStyleModuleLoad)
                        {
                            if (this.Model.IsDesignerMode)
                                wbs.Open(fileName, Missing.Value, false, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                            else
                                wbs.Open(fileName, Missing.Value, true, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                            IsStyleModuleLoad = true;
                        }
                        else if (commonModule == enCommonModule.moduleDesigner && !IsCommonModuleLoad)
                        {
                            // The designer add-in workbook is kept in _wbCommon for later use and
                            // opened with all defaults.
                            this._wbCommon = wbs.Open(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                            IsCommonModuleLoad = true;

                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, string.Format("===> OpenCommonModule _wbCommon : {0}, IsCommonModuleLoad : {1}", this._wbCommon, this.IsCommonModuleLoad));
                        }
                        else if (commonModule == enCommonModule.moduleCustom)
                        {
							// Indexing Workbooks by a name that is not open throws. The empty
							// catch turns that into isExists = false, so the file is opened only
							// when no workbook of that name is loaded. The lookup uses moduleName,
							// while Open uses the full path.
							bool isExists = false;
							Workbook exobj = null;
							try
							{
								try
								{
									exobj = wbs[moduleName];
									isExists = true;
								}
								catch { }
							}
							finally
							{
								// The probe reference matters only for the existence test, so it
								// is released at once.
								if (exobj != null)
									Marshal.ReleaseComObject(exobj);
							}

							if (!isExists)
								wbs.Open(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

							// wbs is released and nulled here so the final release below does not
							// hit it again; the finally block fetches a fresh Workbooks reference.
							if (wbs != null)
							{
								Marshal.ReleaseComObject(wbs);
								wbs = null;
							}
						}
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // This runs for every commonModule value and even after an exception above, as
                // long as a module name is configured. It uses the same probe-then-open pattern as
                // the custom branch.
                if (!string.IsNullOrEmpty(this.Property.ModuleName))
                {
                    MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", this.Property.ModuleName, "#CommonModule Open_START#{0}", this.Property.ModuleName);
                    string fileName = "";

                    try
                    {
                        // A new Workbooks reference is needed because the custom branch may
                        // already have released and nulled the first one.
                        wbs = this.ExcelApp.Workbooks;
                        fileName = string.Format("{0}\\{1}", MatrixProperty.AssemblyDirectory, this.Property.ModuleName);

						bool isExists = false;
						Workbook exobj = null;
						try
						{
							try
							{
								exobj = wbs[this.Property.ModuleName];
								isExists = true;
							}
							catch { }
						}
						finally
						{
							if (exobj != null)
								Marshal.ReleaseComObject(exobj);
						}

						if(!isExists)
							wbs.Open(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Information, string.Format("AUTO_REFRESH Start {0}", this.Property.ModuleName));

                        try
                        {
                            // Auto_Refresh runs whether the book was opened just now or was
                            // already open. A macro failure is logged on its own so the END
                            // performance log still gets written.
                            if (!this.Property.DisableAutoRefresh)
                                this.MacroCall("Auto_Refresh");
                        }
                        catch (Exception exMacro)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", enDebugType.Exception, exMacro.ToString());
                        }

                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", this.Property.ModuleName, "#CommonModule Open_END#{0}", this.Property.ModuleName);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, string.Format("Open Module Error {0} {1}", fileName, ex.ToString()));
                    }
                }

                // Releases the Workbooks reference held at this point.
                if (wbs != null) Marshal.ReleaseComObject(wbs);
            }

			MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", commonModule.ToString(), "#OpenCommonModule_END#{0}", commonModule);
		}

		/// <summary>
		/// Applies the add-in's style macros to the book, first copying pivot styles and then
		/// setting styles. This happens only once the designer add-in is loaded and the
		/// StyleSheetImportation bit is not set in DisableFeature.
		/// </summary>
		public void SetMATRIXBook()
		{
			try
			{
				if (this.IsCommonModuleLoad)
				{
					// Bit test: any nonzero result of the AND means the feature is disabled and
					// nothing is applied.
					if (0 < (this.Property.DisableFeature & (uint)enDisableFeature.StyleSheetImportation))
						return;

					this.MacroCall("Mtx_Pivot_Copy_Style");
					this.MacroCall("Mtx_Set_Style");
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
			}
		}



		#endregion

		#region "COM Interface"

		#region IDisposable 멤버

		/// <summary>
		/// Releases the Excel application reference first, then cleans up backups, the viewer, the
		/// progress model and the preview process in that order. An exception in any step skips the
		/// remaining steps and is only logged.
		/// </summary>
		public void Dispose()
		{
			try
			{
				Marshal.ReleaseComObject(_xlapp);

                if(Property.IsDesignerMode)
                {
                    // 문서편집 모드에서 문서편집완료가 되지 않는 파일이 존재하는 경우 백업파일을 삭제하여야 함
                    if (0 < (Property.EnableFeature & (uint)enEnableFeature.EditorMode))
                        DeleteBackupFiles(GetBackupDirectory());
                }
				

				if (_xlviewer != null)
					_xlviewer.Dispose();

				if (_progressModel != null)
					_progressModel.Dispose();

				KillPrintPreviewProcess();
			}
			catch (System.Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
			}
		}

		#endregion

		/// <summary>
		/// Stores the OLE client site for later use.
		/// </summary>
		public void SetClientSite(IOleClientSite site)
		{
			_site = site; 
		}

		/// <summary>
		/// An _appProcessID of zero means no process is recorded, so nothing is killed.
		/// </summary>
		public void KillAppProcess()
		{
			if (_appProcessID != 0)
			{
				Process ap = Process.GetProcessById((int)_appProcessID);
				ap.Kill();
			}
		}

		/// <summary>
		/// A zero PID means no preview is recorded. Process.GetProcessById throws ArgumentException
		/// for a process that no longer runs; when this is called from Dispose, that exception is
		/// logged there.
		/// </summary>
		public void KillPrintPreviewProcess()
		{
			if (_previewPID != 0)
			{
				Process PreviewProc = Process.GetProcessById((int)_previewPID);
				if (PreviewProc != null)
					PreviewProc.Kill();
			}
		}

		#endregion

		/// <summary>
		/// Creates a new workbook. With an empty templateURL it adds a blank book at once.
		/// Otherwise it downloads the template to a temp file and builds the book in the download's
		/// completion handler. finalAction is the common end of both paths and also runs from the
		/// outer catch. The method does nothing while IsRunning. When the workbook limit is
		/// reached, it raises open-complete with empty args and returns.
		/// </summary>
		public virtual void New(string templateURL, Action<BookModel> afterAction = null, bool useTemplateURL = false)
		{
			Workbooks wbs = this.ExcelApp.Workbooks;
			Workbook wbobj = null;
			Action finalAction = null;
			bool bWBCloseAll = false;

			if (this.IsRunning)
				return;

			Property.TemplateURL = templateURL;

			if (this.IsLimitSettingWorkbooks())
			{
				RaiseOnOpenDocumentComplete(new MatrixFileArgs());
				return;
			}

			try
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "New Start");

				AppSetting(false, true, false);

                // Registers the book only when wbobj was created: it adds a BookModel to
                // Model.Books, raises load-complete, sends the wizard message, then calls
                // afterAction. Its finally always releases wbs, so wbs must not be used after it
                // runs.
                finalAction = () => {
					try
					{
						MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "New finalAction start");
						if (wbobj != null)
						{
							BookModel wb = new BookModel(wbobj, this._module.Model);
                            this.Model.Books.Add(wb);

							RaiseOnLoadFileComplete(wb.GetFileArgs()); 

							_module.SendMessage((int)MatrixMessage.MTX_EXCEL_OPEN_WIZARD_FORM);

							if (afterAction != null)
								afterAction(wb);
						}
					}
					catch (Exception ex)
					{
						MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, string.Format("new finalAction exception {0}", ex.ToString()));
					}
					finally
					{
						MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "New finalAction end");
						if (wbs != null)
							Marshal.ReleaseComObject(wbs);
					}
				};

				DataSourceBase ds = this.Property.GetConnection();
				
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "close Start");

				// When extra workbooks are not enabled and any book is open, Close("") is called.
				// An empty code makes Close target only the active book, with events on.
				if (!this.Property.EnableWorkbook)
				{
					wbs = this.ExcelApp.Workbooks;
					if (0 < wbs.Count)
						bWBCloseAll = true;
				}

				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "close end");

				if (bWBCloseAll)
					Close("", true, true);
				
				// The temp file has no extension yet. For example, a temp path of C:\Temp\ and a
				// label of NewBook gives C:\Temp\NewBook.
				String filename = string.Format("{0}{1}", Path.GetTempPath(), LanguageManager.lblNewBookName);

				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "templateURL : {0}", templateURL);

				if (!string.IsNullOrEmpty(templateURL))
				{
					// Runs after the download. If FileExt is set, it renames the temp file to
					// carry the extension and adds a workbook based on it; otherwise it adds from
					// the bare path. Workbooks.Add with a file name creates a new book using that
					// file as its template.
					Action actFileopen = () =>
					{
						try
						{
							if (!string.IsNullOrEmpty(Property.FileExt))
							{
								string filenameext = string.Format("{0}{1}", filename, Property.FileExt);
								File.Move(filename, filenameext);

								wbobj = wbs.Add(filenameext);
								filename = filenameext;
								MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "FileExt : {0} {1}", Property.FileExt, filename);
							}
							else
							{
								wbobj = wbs.Add(filename);
								MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "FileExt Null : {0}", filename);
							}
						}
						catch (Exception ex0)
						{
							MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex0.ToString());

							try
							{
								// Fallback if Add fails. Trace with filename "X" and FileExt
								// ".xlsx": try 1 moves X.xlsx to X.xlsx.xlsb and opens it; if that
								// open fails, try 2 moves it on to X.xlsx.xlsm. The loop stops at
								// the first open that returns a workbook.
								string filenameext = string.Format("{0}{1}", filename, Property.FileExt);
								string[] filenameexts = { ".xlsb", ".xlsm" };
								string filenameextsrc = filenameext;
								string filenameextdest = "";

								for (int extargs = 0; extargs < filenameexts.Length; extargs++)
								{
									filenameextdest = string.Format("{0}{1}", filenameext, filenameexts[extargs]);
									if (filenameextdest != filenameextsrc)
									{
										// Any file already at the destination is deleted first,
										// because File.Move throws when the target exists.
										File.Delete(filenameextdest);
										File.Move(filenameextsrc, filenameextdest);
										filenameextsrc = filenameextdest;
									}
									try
									{
										wbobj = wbs.Open(filenameextdest, false, false, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
									}
									catch { }

									if (wbobj != null)
									{
										break;
									}
								}
							}
							catch (Exception ex1)
							{
								MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, "[New Method Open Fail] " + ex1.ToString());
							}
						}
						// Deletes whatever path filename holds: the renamed file after a
						// successful Add with an extension, otherwise the original temp path.
						// File.Delete does not throw when that file is already gone.
						File.Delete(filename);
					};


					// Any leftover temp file is removed so FileMode.Create starts from an empty
					// file for the download stream.
					if (File.Exists(filename))
					{
						File.Delete(filename);
					}

					FileStream stm = new FileStream(filename, FileMode.Create);

					MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, "download start");

					// A status other than errNone throws into the catch, so no workbook is opened.
					// The finally still calls finalAction, which with wbobj null only releases
					// wbs. The stream is closed before actFileopen so the file is complete on disk
					// when Excel reads it.
					ds.ExecuteCompleted += (s, e) =>
					{
						try
						{
							MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, string.Format("download complete {0}", e.Status.ErrorMessage));

							if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
								throw new Exception(e.Status.ErrorMessage);

							stm.Close();

							MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, string.Format("enzip end {0}", filename));

							actFileopen.Invoke();

							MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, string.Format("download end {0}", filename));
						}
						catch (Exception ex0)
						{
							MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, string.Format("execute complete exception {0}", ex0.ToString()));
						}
						finally
						{
							try
							{
								if (finalAction != null)
								{
									finalAction();
								}
							}
							catch (System.Exception ex1)
							{
								MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, string.Format("execute complete finally exception {0}", ex1.ToString()));
								MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex1.ToString());
							}
						}

					};
					// The workbook is created in the ExecuteCompleted handler above, not after
					// this call returns.
					ds.DownloadFile(templateURL, stm, this);
				}
				else
				{
					// Blank-workbook path: the book is created and registered synchronously.
					wbobj = wbs.Add(Missing.Value);
					if (finalAction != null)
						finalAction();
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
				if (finalAction != null)
					finalAction();
			}
		}

		/// <summary>
		/// Closes a book by code, or the active book when code is empty. With no active book it
		/// shows msgEmptyBook and stops. It always raises the before-close event. It closes the COM
		/// workbook only when objectClose is true. Exceptions are logged and shown to the user.
		/// </summary>
		public void Close(string code = "", bool enableEvents = true, bool objectClose = true)
		{
			try
			{
				if (this.Activebook == null)
				{
					this.ShowMessageBox(LanguageManager.msgEmptyBook, "", MessageBoxButton.OK, (int)enMessageBoxIcon.iInformation, "");

					return;
				}


				if (string.IsNullOrEmpty(code))
					code = this.Activebook.Code;

				if (this.Property.IsShowExcelMenu)
					this.ShowExcelMenu(false);

				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, string.Format("Close cookie : {0}", this.Property.Cookie));

				BookModel wb = _module.Model.Books[code];

				MatrixFileArgs args = new MatrixFileArgs(wb);
				RaiseOnWorkbookBeforeClose(args);

				if(objectClose)
					CloseBook(wb, enableEvents);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
				ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK, (int)enMessageBoxIcon.iInformation, "");
			}
		}

		/// <summary>
		/// Sets EnableEvents as requested and runs the auto-close macros. It then closes the
		/// workbook without saving, removes the book from the model and disposes it. The finally
		/// restores EnableEvents, forces garbage collection and raises the CloseDocument UI update,
		/// whether or not wb was null.
		/// </summary>
		public void CloseBook(BookModel wb, bool enableEvents=true)
		{
			Workbook wbobj = null;
			bool bEvent = false;

			try
			{
				// The original EnableEvents value is saved so the finally block can restore it
				// whatever happens in between.
				bEvent = _xlapp.EnableEvents;
				if (enableEvents)
				{
					if (!bEvent)
					{
						_xlapp.EnableEvents = true;
					}
				}
				else
				{
					if (_xlapp.EnableEvents)
						_xlapp.EnableEvents = false;
				}

				if (wb != null) wbobj = wb.BookObject;

				if (wbobj != null)
				{
					#region "Auto_Exec 실행"
					try
					{
						MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Information, string.Format("#AUTO_CLOSE_MACRO_START#", wb.Code));
						// Excel does not run Auto_Close macros when a workbook is closed through
						// automation, so they are triggered explicitly before Close.
						wbobj.RunAutoMacros(XlRunAutoMacro.xlAutoClose);
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Information, string.Format("#AUTO_CLOSE_MACRO_END#", wb.Code));
                    }
                    catch (Exception e0)
					{
						MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, e0.ToString());
					}
					#endregion

					// In non-designer mode, when this is the last workbook and the app reports an
					// SDI version, Excel is hidden before the close.
					bool bHiddenMode = false;
					if (!Property.IsDesignerMode)
					{
						if ((ExcelApp.Workbooks.Count <= 1))
						{
							if (Property.AppInfo.IsSDIVersion())
							{
								ExcelApp.Visible = false;
								bHiddenMode = true;
							}
						}
					}

					// object 닫기
					try
					{
						MTXTrace.WriteLog("i-MATRIX.DesignerModule", enDebugType.Information, string.Format("DBG - Before Close {0}", wbobj.Name));

						_module.DisablePaneCreateEvent();
						Workbook ActiveWbObj = null;

						if (!Property.IsDesignerMode)
						{
							// Excel collections are 1-based. ActiveWbObj is reset on every match
							// with the closing book, so after the loop it is either the first
							// other workbook or null when there is none.
							for (int vi = 1; ExcelApp.Workbooks.Count >= vi; vi++)
							{
								ActiveWbObj = ExcelApp.Workbooks[vi];
								if (ActiveWbObj != wbobj)
									break;

								ActiveWbObj = null;
							}
							if (ActiveWbObj != null)
								ActiveWbObj.Activate();

							ExcelApp.ExecuteExcel4Macro("show.toolbar(\"Ribbon\",true)");

							// In non-designer mode the ribbon is shown for the close and hidden
							// again afterwards by the finally below. Designer mode never enters
							// this toggling.
							bHiddenMode = true;
						}

						// False means changes are discarded without a save prompt.
						wbobj.Close(false);

						if (bHiddenMode)
						{
							try
							{
								if (ActiveWbObj != null)
									ActiveWbObj.Activate();
							}
							catch (Exception)
							{
								throw;
							}
							finally
							{
								ExcelApp.ExecuteExcel4Macro("show.toolbar(\"Ribbon\",false)");
							}
						}

						_module.EnablePaneCreateEvent();

						MTXTrace.WriteLog("i-MATRIX.DesignerModule", enDebugType.Information, string.Format("DBG - After Close"));
					}
					catch
					{

					}

					// 리스트 지우기
					this.Model.RemoveBook(wb);

					// 메모리지우기
					wb.Dispose();
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
				ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK, (int)enMessageBoxIcon.iInformation, "");
			}
			finally
			{
				try
				{
					// Releasing the Workbook here and then collecting twice lets runtime callable
					// wrappers be finalized, so Excel can drop its references.
					if (wbobj != null) Marshal.ReleaseComObject(wbobj);
					if (_xlapp.EnableEvents != bEvent)
						_xlapp.EnableEvents = bEvent;
				}
				catch { }

				try
				{
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				catch { }

				// MatrixView 원복
				CommandArgs arg = new CommandArgs(enCommand.CloseDocument, "", "");
				RaiseOnUpdateUIState(arg);
			}
		}

		/// <summary>
		/// Does nothing while IsRunning. For a new book it shows the save dialog under the active
		/// book's name. Otherwise SaveAs runs on a new thread with the BookModel's stored code,
		/// name, description and folder; if no BookModel was found, the thread does nothing. wbobj
		/// may be released before that thread runs; the thread only uses wb.
		/// </summary>
		public virtual void Save(bool bNew)
		{
			Workbook wbobj = null;
			BookModel wb = null;

			try
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Debug, string.Format("Save Start : isrunning:{0},IsNew:{1}",IsRunning,IsNew));

				if (IsRunning)
					return;
				
				wbobj = ExcelApp.ActiveWorkbook;

				if (wbobj != null)
					wb = this.Model.GetBook(wbobj, true);

				if (IsNew)
				{
					this.ShowSaveDialog(this.Activebook.Name, "", LanguageManager.lblSaveFileFilter, (int)enSaveDialogType.save, this.Property.FolderNameSpace,false,false,bNew,true);
				}
				else
				{
					Thread SaveThread = new Thread (() =>
					{
						if (wb != null)
						{
							SaveAs(wb.Code, wb.Name, wb.Description, wb.FolderCode);
						}
					});

					SaveThread.Start();
				}
			}
			catch (Exception ex)
			{
				this.ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK, (int)enMessageBoxIcon.iInformation, "");
			}
			finally
			{
				if(wbobj != null)
					Marshal.ReleaseComObject(wbobj);
			}
		}

		/// <summary>
		/// Returns true only when no condition panel is built and open-complete has already been
		/// raised. On the Mobile path, when ConditionalSearch is enabled, or after an exception, it
		/// returns false. On Mobile, books without conditions go straight to CreateConditionEnd.
		/// </summary>
		public bool CreateCondition(BookModel wb)
		{
			bool bResult = false;

			bool CreateCondition;
			Document tempConditonDoc;
			Dictionary<string, string> prevLabelText;
			Dictionary<string, string> nextLabelText;

			try
			{
				CreateCondition = true;

				if (Property.AppInfo.ServiceType == enServiceType.Mobile)
				{
					if (BookViewModel.IsExistCondition(this, wb, this.Property))
					{
						RaiseOnCreateConditionBefore(wb.GetFileArgs());
					}
					else
					{
						CreateConditionEnd(wb.Code);
					}
				}
				else
				{
					if (CreateCondition)
					{
						// 연관검색 라벨 현지화 적용 #2646
						//  -현재 언어코드 라벨을 디비에서 불러와서 적용.
						if (!string.IsNullOrEmpty(Property.LanguageServiceURL))
						{
							tempConditonDoc = null;
							prevLabelText = new Dictionary<string, string>();
							nextLabelText = new Dictionary<string, string>();
							// Label texts stored in the condition XML are refreshed for the
							// current language. Union with an empty dictionary just copies
							// prevLabelText; for example, two stored labels give two keys, whose
							// values GetLanguageCode fills before they are written back and
							// reserialized. With empty XML nothing changes.
							if (!string.IsNullOrEmpty(wb.ConditionInfoXML))
							{
								tempConditonDoc = Document.DeSerialize(wb.ConditionInfoXML);
								prevLabelText = tempConditonDoc.GetLabelLanguageCode();
							}
								
							if (0 < prevLabelText.Count)
							{
								nextLabelText = nextLabelText.Union(prevLabelText).ToDictionary(k => k.Key, v => v.Value);
								MetaLayoutArgs.GetLanguageCode(Property.LanguageServiceURL, this.Property.LanguageCode, nextLabelText, true);
								if (tempConditonDoc != null)
								{
									tempConditonDoc.SetLabelText(nextLabelText);
									wb.ConditionInfoXML = tempConditonDoc.Serialize();
								}
							}
						}

						RaiseOnCreateConditionBefore(wb.GetFileArgs());
						

						// With conditional search enabled, _cvm builds the condition UI and
						// bResult stays false.
						if (Property.IsEnableFeature(enEnableFeature.ConditionalSearch))
						{
							_cvm.CreateCondition(wb);
						}
						else
						{
							bResult = true;
							RaiseOnOpenDocumentComplete(wb.GetFileArgs());
						}
					}
					else
					{
						bResult = true;
						RaiseOnOpenDocumentComplete(wb.GetFileArgs());
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
			}

			return bResult;
		}

		/// <summary>
		/// Delegates the height calculation to _cvm for this book.
		/// </summary>
		public int GetConditionHeight(BookModel wb)
		{
			return _cvm.ConditionHeight(wb);
		}

		/// <summary>
		/// Raises condition-complete and then open-document-complete for the book with this code.
		/// An unknown code raises nothing, and exceptions are only logged.
		/// </summary>
		public void CreateConditionEnd(string code)
		{
			try
			{
				BookModel wb = _module.Model.GetBook(code);
				if (wb != null)
				{
					RaiseOnCreateConditionComplete(wb);
					RaiseOnOpenDocumentComplete(wb.GetFileArgs());
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", enDebugType.Exception, ex.ToString());
			}

		}

	}	
}
