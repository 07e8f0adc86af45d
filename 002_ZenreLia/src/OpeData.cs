/*
 * Keeps a list of operation IDs in memory and mirrors it to an XML file under the common
 * application data folder. loadFile empties the list, then adds one Ope for every element named Id
 * found anywhere in the file, in document order. saveFile rewrites the whole file from the list as
 * OperationData/OperationList/Operation/Id. Both report success only through their bool return and
 * log failures with the PC's IP address in front, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;


namespace ZenreLia
{
    /// <summary>
    /// Operation IDs read from and written to Operation.xml in the same folder as the
    /// configuration (the format of BelvoTix's OpeData). Errors are logged: a service shows no
    /// message box.
    /// </summary>
    [Serializable]
    public class OpeData
    {
        // 操作　リスト
        private List<Ope> opeList;
        public List<Ope> m_opeList
        {
            get { return opeList; }
            set { opeList = value; }
        }

        // コンストラクタ
        public OpeData()
        {
            init();
        }

        // インスタンスを初期化する
        private void init()
        {
            m_opeList = new List<Ope>();
        }

        // ファイルパス生成
        private static string getFilePath()
        {
            // The path is the common application data folder joined with "/" to the company name,
            // the application name and the operation file's relative path, all three from
            // resources; OpeMonProc.GetFilePath builds its files on the same base folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "/"
                + Properties.Resources.strCompanyName + "/"
                + Properties.Resources.strAplName + "/"
                + Properties.Resources.strRelPathOpe;
        }

        // ファイルからデータを読み込む
        // <OperationData><OperationList><Operation><Id>0020 E2</Id></Operation></OperationList></OperationData>
        public bool loadFile()
        {
            bool bRetVal = false;
            // The list is cleared before the try, so a missing file leaves it empty, and a read
            // that fails partway leaves only the IDs read before the error.
            m_opeList.Clear();
            try
            {
                using (XmlTextReader xmlTextReader = new XmlTextReader(getFilePath()))
                {
                    // 外部エンティティを解決しない
                    xmlTextReader.XmlResolver = null;
                    while (xmlTextReader.Read())
                    {
                        // Elements are matched by local name only, so an Id at any depth or under
                        // any parent is taken; the enclosing elements are never checked.
                        if ((xmlTextReader.NodeType == XmlNodeType.Element) && xmlTextReader.LocalName.Equals("Id"))
                        {
                            Ope opeTmp = new Ope();
                            opeTmp.m_strOpeId = xmlTextReader.ReadString();
                            m_opeList.Add(opeTmp);
                        }
                    }
                    // This is reached only after the reader hits end of file, so a parse error
                    // anywhere in the document returns false.
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
            }
            return bRetVal;
        }

        // ファイルにデータを書き出す
        public bool saveFile()
        {
            bool bRetVal = false;
            // 書き込みを5回リトライする
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    using (XmlTextWriter xmlTextWriter = new XmlTextWriter(getFilePath(), Encoding.UTF8))
                    {
                        xmlTextWriter.Formatting = Formatting.Indented;
                        xmlTextWriter.Indentation = 4;
                        xmlTextWriter.WriteStartDocument();
                        xmlTextWriter.WriteStartElement("OperationData");
                        xmlTextWriter.WriteStartElement("OperationList");
                        foreach (Ope opeTmp in m_opeList)
                        {
                            xmlTextWriter.WriteStartElement("Operation");
                            xmlTextWriter.WriteElementString("Id", opeTmp.m_strOpeId);
                            xmlTextWriter.WriteEndElement();
                        }
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndDocument();
                        bRetVal = true;
                        break;
                    }
                }
                catch (IOException ioe)
                {
                    // 最終回でなければ待ってリトライ
                    if (i < 4)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                    {
                        SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ioe.Message);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception other than IOException is logged once and ends the loop
                    // without a retry.
                    SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
                    break;
                }
            }
            return bRetVal;
        }
    }
}
