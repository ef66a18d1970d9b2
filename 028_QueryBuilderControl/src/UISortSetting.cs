/*
 * Lets the user pick and order the sort columns of a diagram document. A tree on the left lists
 * the checked fields of each table, and a grid on the right lists the document's SortColumns in
 * order with their direction. Once the DiagramControl property is set, ReadDocument rebuilds both
 * views from mDiagramControl.Document. Tree checks, grid clicks and the Clear and arrow buttons
 * then edit Document.SortColumns directly (and GroupColumns when a field is added) and rebuild the
 * affected view. The document collections hold all the state, and handlers that edit them finish
 * by calling NofityOnChangeSetting, which raises OnChangeSetting.
 */
namespace QueryBuilderControl {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using QueryBuilder.Diagram.Core;
  using QueryBuilder.Diagram.Info;

  /// <summary>
  ///   정렬 설정 사용자 컨트롤
  ///   
  ///   정렬 항목은 여러개를 선택할 수 있으며, 선택된 리스트를 표시한 Grid는 
  ///   각각의 항목의 정렬순서를 변경할 수 있다
  /// </summary>
  public partial class UISortSetting : UserControl {
    #region Fields
    /// <summary>
    /// Indices into imageList1 for the folder images: 9 is keyed "folder.png" and 10 is
    /// "folder_open.png".
    /// </summary>
    private const int IMG_FOLDER_CLOSE = 9;
    private const int IMG_FOLDER_OPEN = 10;
    /// <summary>
    /// Every read and edit goes through this control's Document, so it must be assigned before
    /// ReadDocument or any user action. Otherwise the handlers throw, and the exception is only
    /// logged.
    /// </summary>
    private DiagramControl mDiagramControl;
    /// <summary>
    /// Set on the first Load so localization is applied only once per instance, even if Load is
    /// raised again.
    /// </summary>
    private bool mLoaded = false;
    #endregion

    #region Properties
    /// <summary>
    ///   다이어그램 컨트롤에 대한 참조변수
    /// </summary>
    public DiagramControl DiagramControl {
      get { return mDiagramControl; }
      set { mDiagramControl = value; }
    }
    #endregion

    /// <summary>
    ///   컨트롤 생성자
    /// </summary>
    public UISortSetting() {
      InitializeComponent();

      // AfterCheck is the single path that adds or removes a sort column from the tree.
      // updateTreeCheckState unhooks it while it changes checks itself.
      treeAvaliable.AfterCheck += new TreeViewEventHandler(treeAvaliable_AfterCheck);
      treeAvaliable.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeAvaliable_NodeMouseDoubleClick);
      // Checkboxes are turned on here, not in the designer, so every node, table nodes included,
      // shows one. AfterCheck then clears any check on a table node.
      treeAvaliable.CheckBoxes = true;

      GridSelected.CellClick += new DataGridViewCellEventHandler(GridSelected_CellClick);

      this.Load += new EventHandler(UISortSetting_Load);
    }

    #region "초기화"
    private void UISortSetting_Load(object sender, EventArgs e) {
      if (mLoaded) return;
      mLoaded = true;

      // Replaces the designer's fixed captions with strings looked up by resource key.
      initLocalization();
    }

    private void initLocalization() {
      this.groupAvaliable.Text = ResourceHelper.getString("AvailableList", "Available");
      this.groupSelected.Text = ResourceHelper.getString("SelectedList", "Selected");
      this.grid_column_Name.HeaderText = ResourceHelper.getString("COM_LABEL_NAME", "Name");
      this.grid_column_Sort.HeaderText = ResourceHelper.getString("SortType", "Sort type");
      this.btnClear.Text = ResourceHelper.getString("BTN_CLEAR", "Clear");
    }
    #endregion

    #region "다이어그램 콘트롤 --> 컴포넌트: 화면 표시"
    /// <summary>
    ///   다이어그램을 읽어 그리드를 구성한다..
    /// </summary>
    public void ReadDocument() {
      // The tree is built first, then the grid. Both read the same document, so neither depends on
      // the other's result.
      readAvaliable();
      readSelected();
    }

    /// <summary>
    ///   사용가능한 리스트 목록을 읽어 화면에 표시한다
    /// </summary>
    private void readAvaliable() {
      try {
        this.treeAvaliable.BeginUpdate();
        // The tree is always rebuilt from scratch, so any check state the user set is taken again
        // from SortColumns.
        this.treeAvaliable.Nodes.Clear();

        SchemaNode node = null;
        SchemaNode schemaNode = null;
        string name = "";

        // Each table becomes a top-level node. Its children are only the fields that are Checked
        // and not used as group columns.
        foreach (TableInfo item in mDiagramControl.Document.Tables) {
          name = item.Name;

          // 설명이 있을 경우 설명을 보여준다
          if (!string.IsNullOrEmpty(item.Description) && !item.Description.Equals(name))
            name += string.Format(" ({0})", item.Description);

          // The table type picks the node category: System and Subquery show as View, View shows
          // as Synonym, and anything else as Table.
          switch (item.TableType) {
            case enTableType.Table:
              schemaNode = new SchemaNode(enNodeType.Table, item.Code, name, item);
              break;
            case enTableType.System:
              schemaNode = new SchemaNode(enNodeType.View, item.Code, name, item);
              break;
            case enTableType.View:
              schemaNode = new SchemaNode(enNodeType.Synonym, item.Code, name, item);
              break;
            case enTableType.Subquery:
              schemaNode = new SchemaNode(enNodeType.View, item.Code, name, item);
              break;
            default:
              schemaNode = new SchemaNode(enNodeType.Table, item.Code, name, item);
              break;
          }

          treeAvaliable.Nodes.Add(schemaNode);
          
          foreach (TableFieldInfo tableField in item.Fields)
          {
              if (tableField.Checked)
              {
                  // A field already used for grouping is not offered for sorting. AfterCheck
                  // enforces the other side by removing a field from GroupColumns when it becomes
                  // a sort column.
                  if (mDiagramControl.Document.GroupColumns.Contains(tableField.Code)) continue;

                  name = tableField.Name;

                  // 설명이 있을 경우 설명을 보여준다
                  if (!string.IsNullOrEmpty(tableField.Description) && !tableField.Description.Equals(name))
                      name += string.Format(" ({0})", tableField.Description);

                  // MeasureCalc gets its own category here. Any other unlisted type falls back to
                  // Dimension.
                  switch (tableField.DataType)
                  {
                      case enDataType.Period:
                          node = new SchemaNode(enNodeType.Period, tableField.Code, name, tableField);
                          break;
                      case enDataType.Measure:
                          node = new SchemaNode(enNodeType.Measure, tableField.Code, name, tableField);
                          break;
                      case enDataType.MeasureCalc:
                          node = new SchemaNode(enNodeType.MeasureCalc, tableField.Code, name, tableField);
                          break;
                      case enDataType.Dimension:
                      default:
                          node = new SchemaNode(enNodeType.Dimension, tableField.Code, name, tableField);
                          break;
                  }

                  // 결과 리스트에 존재하면 선택되도록 한다
                  if (mDiagramControl.Document.SortColumns.Contains(tableField.Code))
                  {
                      node.Checked = true;
                  }
                  else
                  {
                      node.Checked = false;
                  }
                  schemaNode.Nodes.Add(node);
              }
          }

          // 추가된 항목이 없으면 섹션을 제거한다....
          if (schemaNode.Nodes.Count < 1) {
            treeAvaliable.Nodes.Remove(schemaNode);
          }
          else {
            schemaNode.Expand();
          }
        }
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.readAValiable", ex);
      }
      finally {
        // Runs even after an error, so the tree is never left with updates suspended.
        this.treeAvaliable.EndUpdate();
      }
    }

    /// <summary>
    ///   선택된 리스트 목록을 읽어 화면에 표시한다.
    /// </summary>
    private void readSelected() {
      try {
        DataTable dataSource = new DataTable();

        this.GridSelected.AutoGenerateColumns = false;

        dataSource = new DataTable();
        // The column names must match the DataPropertyName values set on the grid columns in the
        // designer. With AutoGenerateColumns off, a mismatched name leaves that grid column empty.
        dataSource.Columns.Add("CHECK", typeof(bool));
        dataSource.Columns.Add("IMAGE", typeof(Bitmap));
        dataSource.Columns.Add("NAME", typeof(string));
        dataSource.Columns.Add("FILED_CODE", typeof(string));
        dataSource.Columns.Add("SORT_TYPE", typeof(string));

        dataSource.Columns.Add("MOVE_UP", typeof(Bitmap));
        dataSource.Columns.Add("MOVE_DOWN", typeof(Bitmap));

        if (mDiagramControl.Document.SortColumns != null) {
          DataRow row;

          // Rows follow the order of SortColumns, which is the sort order. Unchecked entries stay
          // in the collection but get no row, and the move handlers rely on this.
          foreach (TableFieldInfo item in mDiagramControl.Document.SortColumns) {
            if (item.Checked) {
              row = dataSource.NewRow();
              row["CHECK"] = true;
              // Descriptions are preferred over names here, unlike the tree. Example: table Name
              // "ORDERS" with no description and field Description "Amount" gives
              // "[ORDERS].[Amount]".
              row["NAME"] = string.Format("[{0}].[{1}]",
                                         string.IsNullOrEmpty(item.Parent.Description) ? item.Parent.Name : item.Parent.Description,
                                         string.IsNullOrEmpty(item.Description) ? item.Name : item.Description);
              row["FILED_CODE"] = item.Code;
              // Any value other than ASC is shown as "DESC".
              row["SORT_TYPE"] = item.OrderBy == enOrderBy.ASC ? "ASC" : "DESC";

              // MeasureCalc has no case here, so it shows the Dimension image.
              switch (item.DataType) {
                case enDataType.Period:
                  row["IMAGE"] = Properties.Resources.Period;
                  break;
                case enDataType.Measure:
                  row["IMAGE"] = Properties.Resources.Measure;
                  break;
                case enDataType.Dimension:
                default:
                  row["IMAGE"] = Properties.Resources.Dimension;
                  break;
              }
              row["MOVE_UP"] = Properties.Resources.arrow_up;
              row["MOVE_DOWN"] = Properties.Resources.arrow_down;

              dataSource.Rows.Add(row);
            }
          }
        }

        this.GridSelected.DataSource = dataSource.DefaultView;
        // Leaves no row selected, so the arrow buttons do nothing until the user selects a row.
        this.GridSelected.ClearSelection();
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.readSelected", ex);
      }
    }
    #endregion

    #region "화면 컨트롤 --> 다이어그램"
    /// <summary>
    ///   그리드의 셀 클릭이벤트이다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void GridSelected_CellClick(object sender, DataGridViewCellEventArgs e) {
      try {
        // 헤더를 선택한 경우이면 무시한다..
        if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

        DataGridViewColumn column = GridSelected.Columns[e.ColumnIndex];
        DataRowView rowView;
        string fieldCode;

        //체크를 해제한 경우이면 다이어그램에서 해당항목을 제거한다..
        if ("CHECK".Equals(column.DataPropertyName)) {
          rowView = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
          fieldCode = Convert.ToString(rowView["FILED_CODE"]);

          if (mDiagramControl.Document.SortColumns.Contains(fieldCode)) {
            // 체크 해제한 경우
            mDiagramControl.Document.SortColumns.RemoveKey(fieldCode);
            // Only this row is removed, instead of rebinding the grid. updateTreeCheckState then
            // clears the matching tree node without going through AfterCheck.
            GridSelected.Rows.RemoveAt(e.RowIndex);

            updateTreeCheckState(fieldCode, false);
          }

          //선택영역을 제거한다..
          GridSelected.ClearSelection();

          // Raised whether or not the field was actually in SortColumns.
          NofityOnChangeSetting();
        }
        //정렬 방식을 클릭한 경우이면 오름차순/내림차순을 전환한다..
        else if ("SORT_TYPE".Equals(column.DataPropertyName)) {
          rowView = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
          fieldCode = Convert.ToString(rowView["FILED_CODE"]);

          // Both the document entry and the bound cell are flipped, so the grid stays in step
          // without being reloaded.
          if (mDiagramControl.Document.SortColumns.Contains(fieldCode)) {
            TableFieldInfo info = mDiagramControl.Document.SortColumns[fieldCode];

            if (info != null) {
              if (info.OrderBy == enOrderBy.ASC) {
                info.OrderBy = enOrderBy.DESC;
                rowView["SORT_TYPE"] = "DESC";
              }
              else {
                info.OrderBy = enOrderBy.ASC;
                rowView["SORT_TYPE"] = "ASC";
              }

              NofityOnChangeSetting();
            }
          }
        }
        else if ("MOVE_UP".Equals(column.DataPropertyName)) {
          // The arrow cells reuse the button handlers, which move the first selected row. With
          // full-row selection, that is normally the row that was clicked.
          btnMoveUp_Click(null, null);
        }
        else if ("MOVE_DOWN".Equals(column.DataPropertyName)) {
          btnMoveDown_Click(null, null);
        }
      }
      catch { }
    }

    /// <summary>
    ///   체크항목 상태를 변경한다..
    /// </summary>
    /// <param name="code"></param>
    /// <param name="check"></param>
    private void updateTreeCheckState(string code, bool check) {
      try {
        // Unhooked so that setting Checked below does not re-enter AfterCheck. Re-entry would edit
        // SortColumns again, rebuild the grid and raise OnChangeSetting.
        treeAvaliable.AfterCheck -= new TreeViewEventHandler(treeAvaliable_AfterCheck);

          foreach (SchemaNode owner in treeAvaliable.Nodes)
          {
              // Every table node is unchecked on each pass. Only child nodes whose field code
              // matches take the new state.
              owner.Checked = false;
              foreach (SchemaNode node in owner.Nodes)
              {
                  if (node.Field.Code.Equals(code))
                  {
                      node.Checked = check;
                  }
              }
          }
      }
      finally {
        // Re-hooked in finally, so an exception in the loop cannot leave the tree detached from
        // the document.
        treeAvaliable.AfterCheck += new TreeViewEventHandler(treeAvaliable_AfterCheck);
      }
    }

    /// <summary>
    ///   사용가능한 리스트에서 항목의 체크 상태가 변경된 경우이면
    ///   해당항목을 DIAGRAM에 추가하거나 제거하고 선택 목록을 다시 읽어 본다
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void treeAvaliable_AfterCheck(object sender, TreeViewEventArgs e) {
      try {
        SchemaNode target = e.Node as SchemaNode;

        if (target == null) return;

        switch (target.Category) {
          case enNodeType.Table:
          case enNodeType.View:
          case enNodeType.Synonym:
            // 정보 노드는 체크하지 못하도록 한다..
            if (target.Checked)
              target.Checked = false;
            break;

          default:
            if (target.Field == null)
                return;

            if (!target.Checked) {
              if (mDiagramControl.Document.SortColumns.Contains(target.Field.Code)) {
                mDiagramControl.Document.SortColumns.RemoveKey(target.Field.Code);
              }
            }
            else {
                // The entry is looked up through the document by code rather than taken from the
                // node, and is reset to ascending before it is appended. A newly checked field
                // therefore always goes to the end of the sort order as ASC.
                TableFieldInfo info = mDiagramControl.Document.getTableFieldByCode(target.Field.Code);
              if (info != null) {
                info.OrderBy = enOrderBy.ASC;
                mDiagramControl.Document.SortColumns.Add(info);

                // A field cannot be both a group column and a sort column, so adding it here
                // removes it from grouping.
                if (mDiagramControl.Document.GroupColumns.Contains(info.Code)) {
                  mDiagramControl.Document.GroupColumns.RemoveKey(info.Code);
                }
              }
            }

            //sortType 리스트 다시 읽어본다..
            readSelected();

            NofityOnChangeSetting();
            break;
        }
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.treeAvaliable_AfterCheck", ex);
      }
    }

    //double click시 해당 노드 check.
    void treeAvaliable_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
      try {
        SchemaNode target = e.Node as SchemaNode;

        if (target == null) return;

        switch (target.Category) {
          case enNodeType.Table:
          case enNodeType.View:
          case enNodeType.Synonym:
            // 정보 노드는 체크 이벤트를 발생시키지 않는다
            break;

          default:
            if (target.Field == null) return;

            // Toggling Checked raises AfterCheck, so a double-click goes through the same add and
            // remove logic as clicking the checkbox.
            target.Checked = !target.Checked;
            break;
        }
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.treeAvaliable_NodeMouseDoubleClick", ex);
      }
    }

    // 선택항목을 모두 삭제한다..
    private void btnClear_Click(object sender, EventArgs e) {
      try {
        // Clears the whole list. ReadDocument then rebuilds both views, which removes every tree
        // check without raising AfterCheck per node.
        mDiagramControl.Document.SortColumns.Clear();

        // view refresh
        this.ReadDocument();
        NofityOnChangeSetting();
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.btnClearClick", ex);
      }
    }

    private void btnMoveUp_Click(object sender, EventArgs e) {
      try {
        if (GridSelected.SelectedRows.Count < 1) return;

        DataGridViewRow row = GridSelected.SelectedRows[0];
        int index = row.Index;

        // Row 0 is already first. index then becomes the target row position.
        if (index <= 0) return;

        index--;
        DataRowView rowView = (row.DataBoundItem as DataRowView);

        if (rowView == null) return;

        string fieldCode = Convert.ToString(rowView["FILED_CODE"]);
        TableFieldInfo selected = mDiagramControl.Document.SortColumns[fieldCode];
        // Counts the grid row position of each entry while walking SortColumns. It rises only on
        // checked entries, because only they have rows.
        int currentRowIndex = -1;

        // Only checked entries have grid rows, so only they are counted as row positions.
        InfoCollectionBase<TableFieldInfo> infoCollection = new InfoCollectionBase<TableFieldInfo>();

        foreach (TableFieldInfo item in mDiagramControl.Document.SortColumns) {
          if (item.Checked)
            currentRowIndex++;

          // The moved entry is skipped at its old place but still counted, so positions keep
          // referring to the original grid order.
          if (fieldCode.Equals(item.Code))
            continue;

          if (currentRowIndex < index) {
            infoCollection.Add(item);
          }
          else if (currentRowIndex == index && item.Checked) {
            infoCollection.Add(selected);
            infoCollection.Add(item);
          }
          else {
            infoCollection.Add(item);
          }
        }

        // The document gets a new collection rather than being reordered in place. The full
        // rebuild then redraws both views in the new order.
        mDiagramControl.Document.SortColumns = infoCollection;

        ReadDocument();

        GridSelected.ClearSelection();
        // Selects the row at its new position, so repeated clicks keep moving the same field.
        GridSelected.Rows[index].Selected = true;

        NofityOnChangeSetting();
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.btnMoveUpClick", ex);
      }
    }

    private void btnMoveDown_Click(object sender, EventArgs e) {
      try {
        if (GridSelected.SelectedRows.Count < 1) return;

        DataGridViewRow row = GridSelected.SelectedRows[0];
        int index = row.Index;

        // The last row cannot move down. index then becomes the row the selected entry will
        // follow.
        if (index >= GridSelected.Rows.Count - 1) return;

        index++;
        DataRowView rowView = (row.DataBoundItem as DataRowView);

        if (rowView == null) return;

        string fieldCode = Convert.ToString(rowView["FILED_CODE"]);
        TableFieldInfo selected = mDiagramControl.Document.SortColumns[fieldCode];
        int currentRowIndex = -1;

        InfoCollectionBase<TableFieldInfo> infoCollection = new InfoCollectionBase<TableFieldInfo>();

        foreach (TableFieldInfo item in mDiagramControl.Document.SortColumns) {
          if (item.Checked)
            currentRowIndex++;

          if (fieldCode.Equals(item.Code)) {
            continue;
          }

          if (currentRowIndex < index) {
            infoCollection.Add(item);
          }
          else if (currentRowIndex == index && item.Checked) {
            infoCollection.Add(item);
            infoCollection.Add(selected);
          }
          else {
            infoCollection.Add(item);
          }
        }

        mDiagramControl.Document.SortColumns = infoCollection;

        ReadDocument();

        GridSelected.ClearSelection();
        GridSelected.Rows[index].Selected = true;

        NofityOnChangeSetting();
      }
      catch (Exception ex) {
        LogManager.WriteError("UISortSetting.btnMoveDown_Click", ex);
      }
    }
    #endregion

    #region "도큐먼트에서 변경한 경우에 호출됨.."
    /// <summary>
    /// Raised after each handled change to the sort settings. The sender is this control and the
    /// arguments are empty.
    /// </summary>
    public event EventHandler<EventArgs> OnChangeSetting;

    private void NofityOnChangeSetting() {
      // With no subscribers nothing is raised, so calling this is harmless before anyone listens.
      if (OnChangeSetting != null) {
        OnChangeSetting(this, new EventArgs());
      }
    }
    #endregion
  }
}
