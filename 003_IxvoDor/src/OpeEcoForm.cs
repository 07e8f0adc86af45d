/*
 * Lets the user turn eco operation on or off for the monitors checked in the shared monitor list,
 * and hands that choice to a progress dialog that applies it. On load, it compares the eco values
 * of the checked monitors that have both a model name and a serial number. The Off button is
 * preselected only when every such monitor reports "0"; On is chosen in every other case. The Set
 * handler turns the radio choice into 0 or 1 and runs ProgressForm modally. It closes this dialog
 * with OK only when that progress dialog reports OK.
 */
using System;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Core;

namespace IxvoDor
{
    /// <summary>
    /// エコ動作設定フォームクラス
    /// </summary>
    public partial class OpeEcoForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeEcoForm()
        {
            // init runs before InitializeComponent has created any control, so it must not touch
            // controls; it currently does nothing.
            init();
            InitializeComponent();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void init()
        {

        }

        /// <summary>
        /// Loadイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EcoOpeForm_Load(object sender, EventArgs e)
        {
            // エコ動作値の比較
            bool bSame = true;                          // エコ動作値同一フラグ
            // Holds the eco value of the last qualifying monitor. It stays empty when no checked
            // monitor qualifies, and that empty value later selects On.
            string strBeforeEcoValue = string.Empty;    // 前回エコ動作値
            int nLoop = 0;                              // ループ回数
            foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                if (monAll.m_bChecked           // モニターオールがチェックされているか
                    && monAll.m_strModelName != string.Empty
                    && monAll.m_strSerialNo != string.Empty)
                {
                    // The first qualifying monitor only records its value, and each later one is
                    // compared with it. Example: values "1", "1", "0" break at the third monitor
                    // with bSame false.
                    if (nLoop > 0
                    && monAll.m_strEcoValue != strBeforeEcoValue)
                    {
                        bSame = false;
                        break;
                    }
                    else
                    {
                        strBeforeEcoValue = monAll.m_strEcoValue;
                        nLoop++;
                    }
                }
            }

            // エコ動作ラジオボタン選択
            if (bSame)
            {
                // Off is selected only when all compared monitors reported "0". A value of "1",
                // any other text, or an empty value (no qualifying monitor) all lead to On.
                if (strBeforeEcoValue == "0")
                {
                    ecoOnRadioButton.Checked = false;
                    ecoOffRadioButton.Checked = true;
                }
                else if (strBeforeEcoValue == "1")
                {
                    ecoOnRadioButton.Checked = true;
                    ecoOffRadioButton.Checked = false;
                }
                else
                {
                    ecoOnRadioButton.Checked = true;
                    ecoOffRadioButton.Checked = false;
                }
            }
            else
            {
                ecoOnRadioButton.Checked = true;
                ecoOffRadioButton.Checked = false;
            }
        }

        /// <summary>
        /// 設定ボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setButton_Click(object sender, EventArgs e)
        {
            // On maps to 1 and Off to 0, and this value is passed to the progress dialog together
            // with the OpeEco id.
            int nEcoValue = 0;            // エコ動作値
            if (ecoOnRadioButton.Checked)
            {
                nEcoValue = 1;
            }
            else
            {
                nEcoValue = 0;
            }

            ProgressForm progressForm = new ProgressForm(ProgressId.OpeEco, nEcoValue);
            if (progressForm.ShowDialog() == DialogResult.OK)
            {
                // Setting DialogResult closes this modal form. When the progress dialog does not
                // return OK, this form stays open so the user can try again or cancel.
                DialogResult = DialogResult.OK;
            }
            progressForm.Dispose();
        }

        /// <summary>
        /// キャンセルボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cclButton_Click(object sender, EventArgs e)
        {

        }

        private void notelabel_Click(object sender, EventArgs e)
        {

        }
    }
}
