/*
 * Exports a DevExpress GridView to Excel, text or HTML files through one shared ExportTo routine,
 * and offers static helpers to pick the target path with a save dialog and to open the written
 * file. Each format has a two-argument overload that takes its display-format flag from
 * GetUseFormat, and a three-argument overload that builds the matching export provider for the
 * file name. Failures inside the shared export step are shown to the user and logged rather than
 * thrown.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using DevExpress.XtraExport;
using DevExpress.XtraGrid.Views.Grid;
using Selvoza.Lib;
using DevExpress.XtraGrid.Export;
using Selvoza.Data;
using DevExpress.XtraGrid.Views.Base;

namespace Selvoza.Ralnevio.Home
{
    public class SJSC
    {
        public SJSC()
        {
        }


        /// <summary>
        /// 是否使用DateGridView的格式输出
        /// </summary>
        /// <returns></returns>
        static bool GetUseFormat()
        {
            // Fixed at false, so every two-argument export overload writes underlying cell values
            // instead of the grid's formatted display text.
            return false;
        }

        /// <summary>
        /// 输出Excel格式方法一
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportExcel(string fileName, GridView view)
        {
            ExportExcel(fileName, view, GetUseFormat());
        }

        /// <summary>
        /// 输出Excel格式方法二
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportExcel(string fileName, GridView view, bool useFormat)
        {
            try
            {
                IExportProvider provider = new ExportXlsProvider(fileName);
                bool rowAdded = false;
                //当有一行数据时，导出会出错
                if (view.RowCount == 1)
                {
                    // Adds a temporary new-item row so the grid holds two rows during export,
                    // because exporting a single row fails.
                    view.AddNewRow();
                    rowAdded = true;
                }

                ExportTo(provider, view, useFormat);

                // ExportTo catches its own exceptions, so this removal of the temporary row still
                // runs after a failed export. The row is found by NewItemRowHandle because
                // AddNewRow places it there.
                if (rowAdded)
                    view.DeleteRow(DevExpress.XtraGrid.GridControl.NewItemRowHandle);
            }
            catch (Exception e)
            {
                string message = e.Message;
                StaticLib.PromptMsg("导出文件失败:" + message);
                StaticLib.WriteLog(e.ToString());
            }
        }

        /// <summary>
        /// 输出文本格式
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportTxt(string fileName, GridView view)
        {
            ExportTxt(fileName, view, GetUseFormat());
        }

        /// <summary>
        /// 输出文本格式
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportTxt(string fileName, GridView view, bool useFormat)
        {
            IExportProvider provider = new ExportTxtProvider(fileName);

            ExportTo(provider, view, useFormat);
        }

        /// <summary>
        /// 输出Html格式
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportHtml(string fileName,GridView view)
        {
            ExportHtml(fileName, view, GetUseFormat());
        }


        /// <summary>
        /// 输出Html格式
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportHtml(string fileName, GridView view, bool useFormat)
        {
            IExportProvider provider = new ExportHtmlProvider(fileName);

            ExportTo(provider, view, useFormat);
        }

        /// <summary>
        /// Shared by all three formats: the provider decides the file type, and the view supplies
        /// the rows through an export link it creates for that provider.
        /// </summary>
        private static void ExportTo(IExportProvider provider, GridView view,bool useFormat)
        {
            try
            {
                BaseExportLink link = view.CreateExportLink(provider);
                // True writes each cell as its formatted display text. False writes the raw value,
                // so 1234.5 shown as "1,234.50" would be exported as 1234.5.
                link.ExportCellsAsDisplayText = useFormat; ;
                ((GridViewExportLink)link).ExpandAll = false;
                link.ExportTo(true);
            }
            catch (Exception e)
            {
                string message = e.Message;
                StaticLib.PromptMsg("导出文件失败:" + message);
                StaticLib.WriteLog(e.ToString());
            }
        }

        /// <summary>
        /// 打开导出文件
        /// </summary>
        /// <param name="fileName"></param>
        public static void OpenFile(String fileName)
        {
            // Opening is optional and runs only if the user answers Yes. Any other answer returns
            // without starting anything.
            if (StaticLib.OptionMsg("是否打开导出文件？") == DialogResult.Yes)
            {
                try
                {
                    Process exep = new Process();
                    exep.StartInfo.FileName = fileName;
                    // Uses the shell's Open verb on the file path, so the file opens in the
                    // program associated with its extension rather than being run as an
                    // executable.
                    exep.StartInfo.Verb = "Open";
                    exep.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    exep.Start();
                }
                catch (Exception ex)
                {
                    StaticLib.PromptMsg("打开导出文件失败:" + ex.Message);
                    StaticLib.WriteLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// 选择导出的文件
        /// </summary>
        public static string ShowSaveFileDialog(string title, string filter, string filename)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = "导出到 " + title;
            saveDialog.FileName = filename;
            saveDialog.Filter = filter;
            // Owning the dialog by the main form keeps it modal to that window. On cancel an empty
            // string is returned, and callers must treat that as no file chosen.
            if (saveDialog.ShowDialog(FormMain.Instance) == DialogResult.OK)
                return saveDialog.FileName;
            else
                return "";
        }
    }
}
