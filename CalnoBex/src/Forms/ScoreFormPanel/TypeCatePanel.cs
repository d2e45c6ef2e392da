/*
 * Shows per-segment typing results from a speed point model taken from TypeData, and switches
 * between a centred status label and the result views as the model reports its state. On Load the
 * panel assigns the model through its property, which subscribes the two event handlers, and then
 * passes it the report and text through SetSource. When results arrive, the handler binds the
 * grid's columns to entity properties, sets the data source, hides the extra columns and rebuilds
 * a one-row footer from the achievement dictionary. Both handlers wrap their work in UIThread
 * before touching controls. Entering a grid row puts that row's text in the rich text box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.Base;
using DalneTo.Model.SpeedPointModel;
using System.Drawing;
using DalneTo.Model;
using System.Reflection;
using DalneTo;

namespace CalnoBex.Forms.ScoreFormPanel
{
    public partial class TypeCatePanel : UserControl
    {
        /// <summary>
        /// Backing field. It is only written through SpeedPointModel so that the event
        /// subscriptions always follow the current instance.
        /// </summary>
        SpeedPointModel _speedPointModel;
        /// <summary>
        /// 速度点数据类型
        /// </summary>
        public SpeedPointModel SpeedPointModel
        {
            get
            {
                return _speedPointModel;
            }
            // Assigning null only detaches the handlers, which is how Dispose lets go of the
            // shared model.
            set
            {
                var oldValue = _speedPointModel;
                _speedPointModel = value;
                BindPointModelEvent(value, oldValue);
            }
        }

        /// <summary>
        /// Removal runs before adding, so reassigning the same instance leaves exactly one
        /// subscription to each event instead of two.
        /// </summary>
        private void BindPointModelEvent(SpeedPointModel newValue, SpeedPointModel oldValue)
        {
            if (oldValue != null)
            {
                oldValue.ChangeCommonState -= SpeedPointModel_ChangeCommonState;
                oldValue.AsynCompleted -= SpeedPointModel_AsynCompleted;
            }
            if (newValue != null)
            {
                newValue.ChangeCommonState += SpeedPointModel_ChangeCommonState;
                newValue.AsynCompleted += SpeedPointModel_AsynCompleted;
            }
        }

        public TypeCatePanel()
        {
            InitializeComponent();

            // DoubleBuffered is protected on DataGridView, so it is set by reflection. The
            // PropertyInfo is read from dataGridScore's type and also works for dgvAll because
            // both grids are DataGridView.
            PropertyInfo p = dataGridScore.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            p.SetValue(dataGridScore, true, null);
            p.SetValue(dgvAll, true, null);
            // Copying the normal colours into the selection colours makes a selected footer cell
            // look unselected, so the back colours InitFoot gives single cells stay visible.
            dgvAll.CellFormatting += (sender, args) => {
                args.CellStyle.SelectionBackColor = args.CellStyle.BackColor;
                args.CellStyle.SelectionForeColor = args.CellStyle.ForeColor;
            };
        }

        /// <summary>
        /// Centres the label on the panel. With a panel width of 662 and a label width of 65 this
        /// gives Left = 331 - 32 = 299. An empty label is not moved.
        /// </summary>
        private void SetCenterMessage()
        {
            if (lblState.Text.Length > 0)
            {
                lblState.Left = this.Width / 2 - lblState.Width / 2;
                lblState.Top = this.Height / 2 - lblState.Height / 2;
            }
        }

        private void TypeCatePanel_Load(object sender, EventArgs e)
        {
            // If GlobalModel.Instance is null, nothing is bound and all result controls stay
            // hidden. The property is set before SetSource, so the handlers are already attached
            // when SetSource runs.
            if (GlobalModel.Instance != null)
            {
                SpeedPointModel = TypeData.Instance.SpeedPointModel;
                SpeedPointModel.SetSource(DalneTo.Data.TempData.Instance.TypeReport, TypeData.Instance.TypeText);
                // The "Text" cell comes from the bound entity. That column is hidden after binding
                // but can still be read here.
                dataGridScore.RowEnter += (o, args) =>
                {
                    tbxText.Text = dataGridScore.Rows[args.RowIndex].Cells["Text"].Value as string;
                };
            }
        }

        /// <summary>
        /// Doing and Error show the label and hide the results. Error keeps the label's current
        /// text. Completed clears the text and shows the results. Any other state changes no
        /// visibility, but the label is still recentred.
        /// </summary>
        private void SpeedPointModel_ChangeCommonState(object sender, TyEventArgs<CommonState> e)
        {
            this.UIThread(new MethodInvoker(() =>
            {
                switch (e.Result)
                {
                    case CommonState.Doing:
                        lblState.Text = "正在生成数据，请稍候...";
                        ShowAll(false);
                        break;
                    case CommonState.Error:
                        lblState.Visible = true;
                        ShowAll(false);
                        break;
                    case CommonState.Completed:
                        lblState.Text = "";
                        ShowAll(true);
                        break;
                }
                SetCenterMessage();
            }));

        }


        /// <summary>
        /// The label is always shown as the opposite of the results. The copy button is left as it
        /// is.
        /// </summary>
        private void ShowAll(bool b)
        {
            tbxText.Visible = b;
            dgvAll.Visible = b;
            dataGridScore.Visible = b;
            lblState.Visible = !b;
            btnShare.Visible = b;
        }

        /// <summary>
        /// A non-blank message takes precedence, then an exception. Only when neither is set are
        /// the results bound.
        /// </summary>
        private void SpeedPointModel_AsynCompleted(object sender, TyEventArgs<List<SpeedPointEntity>> e)
        {
            this.UIThread(new MethodInvoker(() =>
            {
                if (!string.IsNullOrWhiteSpace(e.Message))
                {
                    lblState.Text = e.Message;
                    ShowAll(false);
                    SetCenterMessage();
                }
                else
                {
                    if (e.Exception == null)
                    {
                        ShowAll(true);
                        try
                        {
                            // These names are set before DataSource is assigned, so binding fills
                            // the designer columns from those entity properties.
                            OperationColumn(dataGridScore, "Flag", column => { column.DataPropertyName = "FlagName"; });
                            OperationColumn(dataGridScore, "TextCount", column => { column.DataPropertyName = "WordCount"; });
                            OperationColumn(dataGridScore, "UseTime", column => { column.DataPropertyName = "UseTime"; });
                            OperationColumn(dataGridScore, "Speed", column => { column.DataPropertyName = "Speed"; });
                            OperationColumn(dataGridScore, "Jj", column => { column.DataPropertyName = "Jj"; });
                            OperationColumn(dataGridScore, "Mc", column => { column.DataPropertyName = "Mc"; });
                            // A null result clears the grid's binding. The hiding below is skipped
                            // in that case.
                            dataGridScore.DataSource = e.Result;
                            if (e.Result != null)
                            {
                                // Hides columns for entity properties that are not displayed.
                                // OperationColumn ignores names the grid does not have.
                                OperationColumn(dataGridScore, "FlagNamePs", column => { column.Visible = false; });
                                OperationColumn(dataGridScore, "TotalKickTimes", column => { column.Visible = false; });
                                OperationColumn(dataGridScore, "Start", column => { column.Visible = false; });
                                OperationColumn(dataGridScore, "End", column => { column.Visible = false; });
                                OperationColumn(dataGridScore, "Hg", column => { column.Visible = false; });
                                OperationColumn(dataGridScore, "Text", column => { column.Visible = false; });
                            }

                            // The footer is rebuilt after every successful bind.
                            InitFoot();
                        }
                        catch (Exception ex)
                        {
                            // The prefix marks the message as coming from this panel's binding
                            // step.
                            lblState.Text = ("TypeCate: " + ex.Message);
                            ShowAll(false);
                            SetCenterMessage();
                        }
                    }
                    else
                    {

                        lblState.Text = e.Exception.Message;
                        ShowAll(false);
                        SetCenterMessage();
                    }
                }
            }));
        }

        /// <summary>
        /// Does nothing when the grid is null, the name is empty, no column has that name, or the
        /// operation is null.
        /// </summary>
        private void OperationColumn(DataGridView dgv, string columnName, Action<DataGridViewColumn> operation)
        {
            if (dgv != null)
            {
                if (string.IsNullOrEmpty(columnName) == false && dgv.Columns.Contains(columnName))
                {
                    DataGridViewColumn column = dgv.Columns[columnName];
                    if (column != null && operation != null)
                    {
                        operation(column);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the footer from nothing: 15 columns, then one row holding a title followed by
        /// seven label/value pairs. Any exception, such as a missing dictionary key, ends the
        /// method quietly and leaves whatever was already added.
        /// </summary>
        private void InitFoot()
        {
            try
            {
                dgvAll.Rows.Clear();
                DataGridViewColumnCollection c = dgvAll.Columns;
                c.Clear();
                TypeAchievement typeAchievement = TypeData.Instance.GetTypeAchievement();
                c.Add("title", "标题");
                c.Add("lblSpeed", "最终速度");
                c.Add("speed", "速度");
                c.Add("lblJj", "最终击键");
                c.Add("jj", "击键");
                c.Add("lblMj", "最终码长");
                c.Add("mc", "码长");
                c.Add("lblHg", "最终回改");
                c.Add("hg", "回改");
                c.Add("lblTg", "退格");
                c.Add("tg", "退格");
                c.Add("lblJz", "键准");
                c.Add("jz", "键准");
                c.Add("lblTypewords", "打词");
                c.Add("typeWords", "打词");
                c["speed"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                // For a numeric value, "#.##" keeps at most two decimals and drops trailing zeros,
                // so 85.50 shows as 85.5.
                c["speed"].DefaultCellStyle.Format = "#.##";
                c["jj"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                c["jj"].DefaultCellStyle.Format = "#.##";
                c["mc"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                c["mc"].DefaultCellStyle.Format = "#.##";
                c["hg"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                c["tg"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                c["jz"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                c["jz"].DefaultCellStyle.Format = "#.##";
                c["typeWords"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                Dictionary<string, TypeAchieveInfo> dic = typeAchievement.AchievementDic;
                // The values are positional and must follow the column order added above: title,
                // then a label and its value for each of the seven keys.
                dgvAll.Rows.Add("最终", "速度", dic["速度"].TypeData.关连值, "击键", dic["击键"].TypeData.关连值, "码长", dic["码长"].TypeData.关连值, "回改", dic["回改"].TypeData.关连值, "退格", dic["退格"].TypeData.关连值, "键准", dic["键准"].TypeData.关连值, "打词", dic["打词"].TypeData.关连值);
                // Indexes 2, 4 and 6 are the value cells for speed, jj and mc.
                dgvAll[2, 0].Style.BackColor = Color.FromArgb(160, 49, 29);
                dgvAll[4, 0].Style.BackColor = Color.FromArgb(141, 68, 35);
                dgvAll[6, 0].Style.BackColor = Color.FromArgb(103, 69, 73);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Puts the model's share bitmap on the clipboard, then calls SendToQQ. The copy button
        /// does only the clipboard step.
        /// </summary>
        private void btnShare_Click(object sender, EventArgs e)
        {
            if (SpeedPointModel != null)
            {
                Clipboard.SetImage(SpeedPointModel.GetShareBmp());
                GlobalModel.Instance.QQOperation.SendToQQ();
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (SpeedPointModel != null)
            {
                Clipboard.SetImage(SpeedPointModel.GetShareBmp());
            }
        }

    }
}
