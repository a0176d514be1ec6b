/*
 * Event handlers for the transport invoice control. They filter typed keys and pasted clipboard
 * text, move focus between fields and grid rows when Enter is pressed, and highlight the focused
 * field in pale green. Edits made at least two seconds after controlLoadTime set NeedSave and call
 * OnState. Leaving a header field recalculates its wrapped row count through ChangePosition and
 * refreshes ITEM_ROWS. The grid validates item rows and amount cells, and a picture box toggles
 * the remarks area through beizShowed.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Selvoza.Common.App.Util;

namespace Selvoza.Common.InvoiceJTYSY
{
	/// <summary>
	/// 交通运输业发票
	/// </summary>
	public partial class UserControlInvoiceJTYSY : UserControlInvioce
	{
		#region 系统控件事件

		/// <summary>
		/// Only a space typed with the caret at position 0 gets special handling: it is always
		/// swallowed, and it clears the text when something is selected. Every other key, and a
		/// space typed anywhere else, is suppressed only if KeyIsSpecialCharacter says so.
		/// </summary>
		private void repositoryItemComboBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			ComboBoxEdit combo = sender as ComboBoxEdit;
			if (combo.SelectionStart == 0)
			{
				if (e.KeyChar == 32)
				{
					//如果有选择字符，则清空，如果无选择字符，则按照当前操作进行后续动作
					if (combo.SelectionLength > 0)
					{
						combo.Text = string.Empty;
					}

					e.Handled = true;
					return;
				}
				else
				{
					e.Handled = base.KeyIsSpecialCharacter(e.KeyChar, true);
				}
			}
			else
			{
				e.Handled = base.KeyIsSpecialCharacter(e.KeyChar, true);
			}
		}

		private void repositoryItemComboBox1_KeyDown(object sender, KeyEventArgs e)
		{
			#region 文本编辑下的剪贴版内容处理
			// Ctrl+V rewrites the clipboard itself before the editor pastes, so the pasted text is
			// already cleaned. The cleaned text also stays on the clipboard for later pastes.
			if (e.Modifiers == Keys.Control
				&& e.KeyCode == Keys.V
				&& Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
			{
				//获取剪贴板中数据，如果剪贴板中数据是文本形式，则格式化处理
				string textInClipboard = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
				// Combos trim only leading spaces, while the text box handlers below remove every
				// space.
				textInClipboard = textInClipboard.TrimStart(new char[] { ' ' });

				textInClipboard = base.RemoveSpecialCharacter(textInClipboard);
				Clipboard.SetDataObject(textInClipboard);
			}
			#endregion

			if (e.KeyCode == Keys.F12)
			{
				((ComboBoxEdit)sender).ShowPopup();
				e.Handled = true;
			}
			if (e.KeyCode == Keys.Enter)
			{
				ComboBoxEdit combo = sender as ComboBoxEdit;
				string editText = combo.Text;

				// Enter opens the list when the text is empty, or when error text is shown and the
				// list is closed. If the list is open, Enter closes it. If the list is closed and
				// the text is valid, Enter is left unhandled.
				if (editText == string.Empty || (combo.ErrorText != string.Empty && combo.IsPopupOpen == false))
				{
					combo.ShowPopup();
					e.Handled = true;
				}
				else
				{
					if (combo.IsPopupOpen)
					{
						combo.ClosePopup();
						e.Handled = true;
					}
				}
			}
		}

		private void GridView_KeyDown(object sender, KeyEventArgs e)
		{
			// Handled is set before the row is deleted so the grid does not also act on the Delete
			// key.
			if (e.Control && e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
				this.DeleteCurrentItem();
			}
		}

		private void comboBoxShoukr_TextChanged(object sender, EventArgs e)
		{
			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			// Changes during the first two seconds after load are ignored, so filling the fields
			// at load does not mark the invoice dirty. A change at load+1.5s is skipped, and one
			// at load+2s sets NeedSave.
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void comboBoxFuhr_TextChanged(object sender, EventArgs e)
		{
			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void textBoxBeiz_TextChanged(object sender, EventArgs e)
		{
			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}


			TextBox txt = sender as TextBox;

			#region  自动切换文本域
			if (txt != null
				 && txt.Tag != null)
			{
				// The count from CountStrLength is halved, rounding up: 7 gives 4 and 8 gives 4.
				// It is compared with MaxLength/2 using integer division, so a MaxLength of 61
				// gives a limit of 30.
				int length = PMXXUtil.CountStrLength(txt.Text);
				int validLength = length % 2 == 0 ? length / 2 : length / 2 + 1;

				if (validLength >= txt.MaxLength / 2)
				{
					// When a remark line is full, focus moves to the next line in the order bz1 to
					// bz5, and from bz5 to comboBoxShoukr.
					switch (txt.Tag.ToString())
					{
						case "bz1":
							this.textBoxBeiz2.Focus();
							break;
						case "bz2":
							this.textBoxBeiz3.Focus();
							break;
						case "bz3":
							this.textBoxBeiz4.Focus();
							break;
						case "bz4":
							this.textBoxBeiz5.Focus();
							break;
						case "bz5":
							this.comboBoxShoukr.Focus();
							break;
					}
				}
			}
			#endregion
		}

		private void ComboBox_Leave(object sender, EventArgs e)
		{
			ComboBox combo = sender as ComboBox;
			if (combo != null)
			{
				//计算竖行数据的行数
				if (combo.Tag != null && combo.Tag.Equals("cmbfhr") == false)
				{
					int rows = UserControlInvioce.CountRowsByFiledWidth(combo.Text, headNRTextLenght);
					ChangePosition(combo.Tag.ToString(), rows);
					ITEM_ROWS = CountItemRows();
				}

				combo.BackColor = Color.White;
			}
		}

		private void textBoxQiyd_Leave(object sender, EventArgs e)
		{
			// The origin field follows the same layout rule as the combos, under the position key
			// "ralnevio".
			int rows = UserControlInvioce.CountRowsByFiledWidth(textBoxQiyd.Text, headNRTextLenght);
			ChangePosition("ralnevio", rows);
			ITEM_ROWS = CountItemRows();

			textBoxQiyd.BackColor = Color.White;
		}

		private void ComboBox_Enter(object sender, EventArgs e)
		{
			ComboBox combo = sender as ComboBox;
			if (combo != null) combo.BackColor = Color.PaleGreen;
		}

		private void TextBox_Leave(object sender, EventArgs e)
		{
			// Pale green on Enter and white on Leave mark the field being edited.
			TextBox txt = sender as TextBox;
			if (txt != null) txt.BackColor = Color.White;

			#region 纳税人识别码录入错误提示处理

			string message;

			if (txt.Tag != null)
			{
				switch (txt.Tag.ToString())
				{
					case "sbm1":
					case "sbm2":
					case "sbm3":
					case "sbm4":

						// Whatever message NsrsbmVerification returns is set on the error
						// provider, so the icon always shows the latest check. An empty message
						// removes the icon, which is how ErrorProvider behaves.
						InvoiceDataVerification.NsrsbmVerification(txt.Text, out message);
						errorProviderMessage.SetIconAlignment(txt, ErrorIconAlignment.MiddleRight);
						errorProviderMessage.SetError(txt, message);
						break;
					case "bz5"://重点：设置该方法可以处理部分操作系统中离开文本域时未执行ComboBox_Enter/TextBox_LostFocus等方法的问题
						this.comboBoxShoukr.Focus();//备注5是备注中的最后一个文本域，当备注5失去焦点时立即让收款人获取焦点，该处理在XP操作系统下必须的				
						break;
					case "bz1":
						if (!beizShowed)
						//重点：设置该方法可以处理部分操作系统中离开文本域时未执行ComboBox_Enter/TextBox_LostFocus等方法的问题
						//备注1是备注中的第一个文本域，当备注1失去焦点时，且当前备注是隐藏状态时，立即让收款人获取焦点，该处理在XP操作系统下必须的
						{
							this.comboBoxShoukr.Focus();
						}
						break;
				}
			}

			#endregion
		}

		private void TextBox_Enter(object sender, EventArgs e)
		{
			TextBox txt = sender as TextBox;
			if (txt != null) txt.BackColor = Color.PaleGreen;
		}

		private void richTextBoxYunsxx_Enter(object sender, EventArgs e)
		{
			this.richTextBoxYunsxx.BackColor = Color.PaleGreen;
		}

		private void richTextBoxYunsxx_Leave(object sender, EventArgs e)
		{
			this.richTextBoxYunsxx.BackColor = Color.White;
		}

		private void textBoxQiyd_Enter(object sender, EventArgs e)
		{
			this.textBoxQiyd.BackColor = Color.PaleGreen;
		}

		private void comboBoxShuiL_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// The total label may carry a leading ￥. "￥123.45" becomes 123.45 before parsing.
			// decimal.Parse throws if the remaining text is not a number.
			string taxRate = this.comboBoxShuiL.Text.Trim();
			string totalAmount = this.labelHjje.Text;
			if (totalAmount.StartsWith("￥"))
			{
				totalAmount = totalAmount.Substring(1);
			}

			decimal totalAmountNumber = decimal.Parse(totalAmount);

			// A valid rate refreshes the shown total through ShownXMJine. An invalid rate shows a
			// message and returns focus to the rate box. In both cases the dirty check below still
			// runs.
			if (InvoiceDataVerification.ShuilVerification(taxRate))
			{
				//判断显示商品总价        
				ShownXMJine(totalAmountNumber);
			}
			else
			{
				if (MessageBox.Show("税率输入格式不正确！") == DialogResult.OK)
				{
					this.comboBoxShuiL.Focus();
				}
			}

			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void textBoxQiyd_TextChanged(object sender, EventArgs e)
		{
			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void richTextBoxYunsxx_TextChanged(object sender, EventArgs e)
		{
			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			#region 文本编辑下的剪贴版内容处理
			if (e.Modifiers == Keys.Control
				&& e.KeyCode == Keys.V
				&& Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
			{
				//获取剪贴板中数据，如果剪贴板中数据是文本形式，则格式化处理
				string textInClipboard = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
				// All spaces are stripped from pasted text, not only leading ones.
				textInClipboard = textInClipboard.Replace(" ", "");

				textInClipboard = base.RemoveSpecialCharacter(textInClipboard);
				Clipboard.SetDataObject(textInClipboard);
			}
			#endregion

			if (e.KeyCode == Keys.Enter)
			{
				TextBox txt = sender as TextBox;
				if (txt == null) return;

				#region 进行自动的跳转
				if (txt.Tag != null)
				{
					// Enter moves focus along a fixed chain: sbm1 to comboBoxShijspf, sbm2 to
					// comboBoxShouhr, sbm3 to comboBoxFahr, sbm4 to textBoxQiyd, and "ralnevio" to
					// the grid. Fields with other tags keep focus.
					switch (txt.Tag.ToString())
					{
						case "sbm1": this.comboBoxShijspf.Focus(); break;
						case "sbm2": this.comboBoxShouhr.Focus(); break;
						case "sbm3": this.comboBoxFahr.Focus(); break;
						case "sbm4": this.textBoxQiyd.Focus(); break;
						case "ralnevio": this.gridControl1.Focus(); break;
					}
				}
				#endregion
			}
		}

		private void repositoryItemTextEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Spaces are always rejected in grid text cells.
			if (e.KeyChar == 32)
			{
				//去除空白字符
				e.Handled = true;
			}
			else
			{
				e.Handled = base.KeyIsSpecialCharacter(e.KeyChar, true);
			}
		}

		private void repositoryItemTextEdit1_KeyDown(object sender, KeyEventArgs e)
		{
			#region 文本编辑下的剪贴版内容处理
			if (e.Modifiers == Keys.Control
				&& e.KeyCode == Keys.V
				&& Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
			{
				//获取剪贴板中数据，如果剪贴板中数据是文本形式，则格式化处理
				string textInClipboard = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
				textInClipboard = textInClipboard.Replace(" ", "");

				textInClipboard = base.RemoveSpecialCharacter(textInClipboard);
				Clipboard.SetDataObject(textInClipboard);
			}
			#endregion

			if (e.KeyCode == Keys.Enter)
			{
				TextEdit txt = sender as TextEdit;
				string editText = txt.Text;

				#region 验证是否录入信息，如果没录入则给用户提示，如果录入了则换行到下一行

				// An empty amount is marked with ErrorText and Enter is consumed, so the cursor
				// stays in the cell.
				if (editText == string.Empty)
				{
					txt.ErrorText = "商品金额不能为空！";
					e.Handled = true;
				}
				else
				{
					txt.ErrorText = string.Empty;
					int[] selectedRows = gridView1.GetSelectedRows();
					if (selectedRows != null && selectedRows.Length > 0)
					{
						int curSelectedRow = selectedRows[0];
						// Only rows above the last one advance. With RowCount 5 and row 2
						// selected, focus moves to row 3 in the item name column. On the last row,
						// Enter is left to the grid.
						if (curSelectedRow < gridView1.RowCount - 1)
						{
							gridView1.FocusedRowHandle = selectedRows[0] + 1;
							gridView1.FocusedColumn = this.gridColumnXMMC;
							e.Handled = true;
						}
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// 验证行是否输入正确，如果不正确则会抛出异常
		/// </summary>
		private void gridView1_ValidateRow(object sender, ValidateRowEventArgs e)
		{
			int count = e.RowHandle;
			// The last row, RowCount-1, is never validated, and neither is any handle at or beyond
			// RowCount. On the other rows the item name is checked first, and the amount is
			// checked only when the name is present.
			if (count != gridView1.RowCount - 1 && count < gridView1.RowCount)
			{
				object spmc = gridView1.GetRowCellValue(count, gridView1.Columns["XMMC"]);
				if (spmc == null || spmc.ToString() == string.Empty)
				{
					e.ErrorText = "项目名称尚未填写！是否重新填写？";
					e.Valid = false;
					gridView1.FocusedColumn = this.gridColumnXMMC;
				}
				else
				{
					object je = gridView1.GetRowCellValue(count, gridView1.Columns["JE"]);
					if (je == null || je.ToString() == string.Empty || je == DBNull.Value)
					{
						e.ErrorText = "项目金额尚未填写！是否重新填写？";
						e.Valid = false;
						gridView1.FocusedColumn = this.gridColumnJE;
					}
				}
			}
		}

		/// <summary>
		/// 设置InvalidRowExceptionEventArgs的警告信息，完成ValidateRow的警告设置
		/// </summary>
		private void gridView1_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
		{
			// Everything up to and including the first full-width question mark is kept. The
			// messages from ValidateRow contain a single trailing "？", so their text is unchanged
			// and only the window caption becomes "警告".
			if (e.ErrorText.IndexOf('？') > 0)
			{
				e.WindowCaption = "警告";
				e.ErrorText = e.ErrorText.Split('？')[0] + "？";
			}
		}

		private void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			string fieldName = this.gridView1.FocusedColumn.Caption;
			string value = e.Value.ToString();

			// The match uses the column Caption, including its two inner spaces, so renaming the
			// caption silently disables this check.
			switch (fieldName)
			{
				case "金  额":
					if (!Selvoza.Lib.StaticLib.IsNumber(value))
					{
						e.Valid = false;
						e.ErrorText = "商品项目的数量应输入为数字格式！";
						return;
					}
					// Double.Parse runs only after IsNumber accepts the value. Zero and negative
					// amounts are rejected.
					if (Double.Parse(value) <= 0)
					{
						e.Valid = false;
						e.ErrorText = "商品项目的金额应大于0！";
						return;
					}
					break;
			}
		}
		#endregion

		#region 备注栏
		private void pictureBoxBz_Click(object sender, EventArgs e)
		{
			// imageList1 supplies the images while the remarks are shown and imageList2 while they
			// are hidden. Index 0 is the normal image, 1 the hover image and 2 the clicked image.
			if (beizShowed)
			{
				beizShowed = false;
				ChangedBeiZSize(false);
				this.pictureBoxBz.Image = this.imageList2.Images[2];
			}
			else
			{
				beizShowed = true;
				ChangedBeiZSize(true);
				this.pictureBoxBz.Image = this.imageList1.Images[2];
			}
		}

		private void pictureBoxBz_MouseHover(object sender, EventArgs e)
		{
			if (beizShowed)
				this.pictureBoxBz.Image = this.imageList1.Images[1];
			else
				this.pictureBoxBz.Image = this.imageList2.Images[1];
		}

		private void pictureBoxBz_MouseLeave(object sender, EventArgs e)
		{
			if (beizShowed)
				this.pictureBoxBz.Image = this.imageList1.Images[0];
			else
				this.pictureBoxBz.Image = this.imageList2.Images[0];
		}
		#endregion

		private void repositoryItemComboBox1_Modified(object sender, EventArgs e)
		{
			//在控件加载2秒后启动数据保存
			TimeSpan timeSpan = DateTime.Now - controlLoadTime;
			// Edits to a grid combo cell mark the invoice dirty under the same two-second rule.
			if (timeSpan.TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void comboBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Plain combos and text boxes only filter keys through KeyIsSpecialCharacter, with no
			// special handling for spaces.
			e.Handled = base.KeyIsSpecialCharacter(e.KeyChar, true);
		}

		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = base.KeyIsSpecialCharacter(e.KeyChar, true);
		}
	}
}
