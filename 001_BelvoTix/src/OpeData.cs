/*
 * Holds a list of operation records, each persisted by its Id string alone, as one XML file in the
 * same application data folder used by ConfData. loadFile clears the list and appends one Ope per
 * Id element found. saveFile rewrites the whole file from the current list, retrying when the file
 * cannot be opened. Both return a bool and call SysLogger.LibLog.quitApl() on failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;


namespace BelvoTix
{
    /// <summary>
    /// Only each Ope's m_strOpeId is read or written by this class.
    /// </summary>
    public class OpeData
    {
        // フィールド ------------------------------------------------------------------------
        // 操作履歴　リスト
        private List<Ope> opeList;
        
        // プロパティ ------------------------------------------------------------------------
        // 操作履歴　リスト
        public List<Ope> m_opeList
        {
            // The setter replaces the list object itself. loadFile clears it in place, so other
            // holders of the same list see it emptied and refilled. The list must not be null when
            // loadFile runs, because Clear is called before the try.
            get { return opeList; }
            set { opeList = value; }
        }

        // メソッド --------------------------------------------------------------------------
        // コンストラクタ
        public OpeData()
        {
            // 初期化
            init();
            return;
        }

        // インスタンスを初期化する
        private void init()
        {
            // 初期化
            m_opeList = new List<Ope>();
            return;
        }

        // ファイルからデータを読み込む
        public bool loadFile()
        {
            // 戻り値格納変数
            bool bRetVal = false;

            // 初期化
            m_opeList.Clear();

            // ファイルパス生成
            string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "/"
                + Properties.Resources.strCompanyName + "/"
                + Properties.Resources.strAplName + "/";

            // 監査ログデータ読み込み用XMlTextReaderクラスの呼び出し
            using (XmlTextReader xmlTextReader
                = new XmlTextReader(strFilePath + Properties.Resources.strRelPathOpe))
            {
                // Elements are matched by local name only, so every Id element adds an entry
                // wherever it sits, and the Operation and OperationList tags carry no state. File
                // order is kept in the list.
                try
                {
                    // 外部エンティティを解決しない
                    xmlTextReader.XmlResolver = null;

                    // XMLパターン
                    // <OperationData>
                    //   <OperationList>
                    //     <Operation>
                    //       <Id>8e0ddeb9-cc16-4fd7-b2b0-a71fc31cff9e</Id>
                    //     </Operation>
                    //   </OperationList>
                    // </OperationData>

                    // END OF FILEまで読み込む
                    while (xmlTextReader.Read())
                    {
                        // 調査したいノードの種類を取得
                        if (xmlTextReader.NodeType == XmlNodeType.Element)
                        {
                            if (xmlTextReader.LocalName.Equals("OperationList"))
                            {   // 開始タグ名：OperationList

                                // 処理なし
                            }
                            else if (xmlTextReader.LocalName.Equals("Operation"))
                            {   // 開始タグ名：Operation

                                // 処理なし
                            }
                            else if (xmlTextReader.LocalName.Equals("Id"))
                            {   // 開始タグ名：Id
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // Each Id creates a new Ope. Duplicate Ids therefore become
                                // duplicate entries, and an empty Id element adds an entry with an
                                // empty string.
                                Ope opeTmp = new Ope();
                                opeTmp.m_strOpeId = strXmlString;
                                m_opeList.Add(opeTmp);
                            }
                            else
                            {   // 上記以外の開始タグの場合：

                                // 処理なし
                                ;
                            }
                        }
                        // 閉じタグの場合
                        else if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                        {
                            // Closing tags change nothing in this flat parser.
                            if (xmlTextReader.LocalName.Equals("OperationList"))
                            {   // 閉じタグ名：OperationList

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("Operation"))
                            {   // 閉じタグ名：Operation

                                // 処理なし
                                ;
                            }
                            else
                            {   // 上記以外の閉じタグの場合：

                                // 処理なし
                            }
                        }
                        else
                        {
                            // 処理なし
                            ;
                        }
                    }

                    // 戻り値格納変数に戻り値を格納する
                    bRetVal = true;
                }
                catch (FileNotFoundException fne)
                {   // ファイル読み込み失敗
                    // When the file is absent the list stays empty and the user sees the exception
                    // message.
                    MessageBox.Show(fne.Message,
                        Properties.Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    SysLogger.LibLog.quitApl();
                }
                catch (Exception)
                {   // 上記以外の例外
                    // Malformed XML ends up here, and Ids read before the error stay in the list.
                    SysLogger.LibLog.quitApl();
                }
            }

            // True only when the whole file was read without an exception.
            return bRetVal;
        }

        // ファイルにデータを書き出す
        public bool saveFile()
        {
            // 戻り値格納変数
            bool bRetVal = false;

            // 書き込みを5回リトライする
            for (int i = 0; i < 5; i++)
            {
                // An IOException raised while opening or closing the file reaches the outer catch.
                // Exceptions during element writing are handled by the inner catch and are not
                // retried.
                try
                {
                    // ファイルパス生成
                    string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                        + "/"
                        + Properties.Resources.strCompanyName + "/"
                        + Properties.Resources.strAplName + "/";

                    // 監査ログデータ書き込み用XMLTextWriterクラスの呼び出し
                    using (XmlTextWriter xmlTextWriter
                        = new XmlTextWriter(strFilePath + Properties.Resources.strRelPathOpe, Encoding.UTF8))
                    {
                        // Because the constructor truncates the file, the list below is the file's
                        // entire new content.
                        try
                        {
                            // インデントを指定する
                            xmlTextWriter.Formatting = Formatting.Indented;
                            // Indentation is layout only; loadFile skips whitespace nodes.
                            xmlTextWriter.Indentation = 4;

                            // XMLパターン
                            // <OperationData>
                            //   <OperationList>
                            //     <Operation>
                            //       <Id>8e0ddeb9-cc16-4fd7-b2b0-a71fc31cff9e</Id>
                            //     </Operation>
                            //   </OperationList>
                            // </OperationData>

                            // XMLの定義を記述
                            xmlTextWriter.WriteStartDocument();

                            // OperationDataタグを書き込む
                            xmlTextWriter.WriteStartElement("OperationData");

                            //   <OperationList>
                            xmlTextWriter.WriteStartElement("OperationList");

                            // An empty list still produces the OperationData root and an empty
                            // OperationList, which reloads as an empty list.
                            foreach (Ope opeTmp in m_opeList)
                            {
                                // Operationタグを書き込む
                                xmlTextWriter.WriteStartElement("Operation");

                                // Idタグを書き込む
                                string strId = opeTmp.m_strOpeId;
                                // Only the Id is written, in list order, matching what loadFile
                                // reads back.
                                xmlTextWriter.WriteElementString("Id", strId);

                                // Operationタグを書き込む（閉じタグ）
                                xmlTextWriter.WriteEndElement();
                            }
                            // OperationListタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();

                            // OperationDataタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();

                            // ここまでのXML内容を出力
                            xmlTextWriter.WriteEndDocument();

                            // 戻り値格納変数に戻り値を格納する
                            bRetVal = true;
                            // Leaving the loop inside the using still disposes the writer, which
                            // flushes and closes the file.
                            break;
                        }
                        catch (Exception)
                        {   // 上記以外の例外
                            // This does not break the loop; a further attempt follows only if
                            // quitApl returns.
                            SysLogger.LibLog.quitApl();
                        }
                    }
                }
                catch (IOException ioe)
                {   // ファイル書き込み失敗
                    // 最終回でなければ待ってリトライ
                    if (i < 4)
                    {
                        // Attempts 0 through 3 wait 200 ms, up to 800 ms in total, before trying
                        // again.
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                    {
                        // On the fifth failure the user sees the exception text before quitApl is
                        // called, and bRetVal stays false.
                        MessageBox.Show(ioe.Message,
                            Properties.Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        SysLogger.LibLog.quitApl();
                    }
                }
            }

            // 戻り値を返す
            return bRetVal;
        }
    }
}
