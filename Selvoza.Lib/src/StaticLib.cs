/*
 * Static helper library for a Windows Forms application, grouped into several areas: XML
 * (de)serialization, parsing of strings with fallbacks, file and directory handling,
 * level-filtered text logging, message boxes, OS, CPU and network queries through Win32 and the
 * registry, Rijndael encryption with built-in keys, and disabling a form's close button. Almost
 * every routine is independent and can be called in any order. The shared state is the cached log
 * level in myLogLevel, read lazily from app settings by MyLogLevel. The deserializers and the
 * network check report their failures through WriteLog or WrtieErrorLog. Logs and the serialized
 * XML files are written in GB2312, and the cipher and byte-count helpers use the system default
 * ANSI encoding.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using UtilityLibrary;
using UtilityLibrary.Win32;
using System.Data.OleDb;
using System.Drawing;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Data;
using System.Globalization;
namespace Selvoza.Lib
{
	/// <summary>
	/// 开票的公共函数库
	/// </summary>
	public class StaticLib
	{
		/// <summary>
		/// Cached threshold for WriteLog. It stays NotSet until MyLogLevel finds a "loglevel" app
		/// setting, so with no setting the config is read again on every log call.
		/// </summary>
		private static LogLevel myLogLevel = LogLevel.NotSet;
		/// <summary>
		/// Values passed straight to user32 MessageBeep as its sound type. -1 requests the plain
		/// speaker beep, and the others select the sound tied to each message-box icon.
		/// </summary>
		public enum BeepType : int
		{
			SimpleBeep= -1 , 
			IconAsterisk= 0x40 ,  
			IconExclamation= 0x30, 
			IconHand= 0x10 , 
			IconQuestion= 0x20 ,  
			Ok=0x00,
		}

		/// <summary>
		/// Called inside try/catch(TypeLoadException) by the beep helpers, so a missing user32
		/// library (DllNotFoundException derives from TypeLoadException) is silently ignored.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
		public static extern bool MessageBeep(BeepType beepType);

		#region 系统和网络处理部分

		/// <summary>
		/// Used only by IsConnectedNet, which ignores the flags written to dwFlag and relies on the
		/// boolean result alone.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("winInet.dll ", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern bool InternetGetConnectedState(ref int dwFlag,int dwReserved);

		/// <summary>
		/// 拨号函数
		/// </summary>
		/// <remarks>返回拨号是否成功,这个函数只能正常调一次，再调就会失败了。</remarks>
		/// <param name="res"></param>
		/// <returns></returns>
		[DllImport("wininet.dll",SetLastError=true)]  
		public static extern int InternetAttemptConnect(uint res);

		/// <summary>
		/// 软件日志级别
		/// </summary>
		public enum LogLevel
		{
			/// <summary>
			/// Levels are ordered by verbosity: WriteLog drops a message whose level is numerically
			/// greater than the configured one. NotSet (-1) means no filtering at all.
			/// </summary>
			NotSet=-1,
			Node=0,
			Error,
			Info,
			Debug,
			All
		}

		/// <summary>
		/// Win32 API 设置系统时间
		/// </summary>
		/// <param name="sysDate">SystemTime 结构类型的系统时间</param>
		/// <returns>布尔类型的返回结果  true - 成功</returns>
		[DllImport("Kernel32.dll")]  
		private static extern bool SetLocalTime(ref SystemTime sysDate);

		/// <summary>
		/// Win32 API 获取系统时间
		/// </summary>
		/// <param name="sysDate">SystemTime 结构类型的缓冲区</param>
		[DllImport("Kernel32.dll")]  
		private static extern void GetLocalTime(ref SystemTime sysDate);

		/// <summary>
		/// Win32 API获取操作系统版本
		/// </summary>
		/// <param name="osVersionInfo">系统版本信息</param>
		/// <returns>布尔类型的返回结果  true - 成功</returns>
		[DllImport("Kernel32.dll",SetLastError=true)]  
		private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

		/// <summary>
		/// Win32 API获取操作系统版本
		/// </summary>
		/// <param name="osVersionInfo">系统版本信息</param>
		/// <returns>布尔类型的返回结果  true - 成功</returns>
		[DllImport("Kernel32.dll")]  
		private static extern bool GetVersion(ref OSVERSIONINFO osVersionInfo);

		/// <summary>
		/// Win32 API清零指定大小的内存块
		/// </summary>
		/// <param name="destination">需要清零的内存地址</param>
		/// <param name="size">需要清零的内存大小</param>
		[DllImport("Kernel32.dll")]  
		private static extern void ZeroMemory(IntPtr destination, int size);

		/// <summary>
		/// 屏蔽窗体关闭按钮
		/// </summary>
		/// <param name="hwnd">窗体句柄</param>
		/// <param name="revert">为0:屏蔽绘窗体关闭按钮；不为0:重新启用关闭按钮</param>
		/// <returns></returns>
		[DllImport("user32", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern int GetSystemMenu(int hwnd, int revert);
		/// <summary>
		/// 返回系统菜单的描述信息，
		/// </summary>
		/// <param name="menu"></param>
		/// <param name="ideEnableItem"></param>
		/// <param name="enable"></param> 
		/// <returns></returns>
		[DllImport("user32", ExactSpelling=true, CharSet=CharSet.Ansi, SetLastError=true)]
		private static extern int EnableMenuItem(int menu, int ideEnableItem,int enable);

		//定义常量
		private const int SC_CLOSE = 0xF060;

		/// <summary>
		/// MF_BYCOMMAND is 0, so passing MF_GRAYED alone to EnableMenuItem still identifies the
		/// item by its command id (SC_CLOSE).
		/// </summary>
		private const int MF_BYCOMMAND = 0;//对命令处理
		private const int MF_GRAYED = 0x1;//灰醉方式显示按钮
		private const int MF_ENABLED = 0x2;//可用按
		/// <summary>
		/// EnableMenuItem returns -1 when the menu item does not exist, which
		/// DisableFormCloseButton reports as failure.
		/// </summary>
		private const int ERROR = -1;
		/// <summary>
		/// Passed as the revert argument of GetSystemMenu; 0 asks for the window's own modifiable
		/// system menu rather than resetting it to the default.
		/// </summary>
		private const int bRevert = 0;

		/// <summary>
		/// Compared against wProductType, or tested as bits of wSuiteMask, in
		/// GetWindowsAPIOSVersion to pick the edition text.
		/// </summary>
		private static ushort VER_NT_WORKSTATION = 1;
		private static ushort VER_NT_SERVER = 3;
		private static ushort VER_SUITE_ENTERPRISE = 2;
		private static ushort VER_SUITE_DATACENTER = 128;
		private static ushort VER_SUITE_PERSONAL = 512;
		private static ushort VER_SUITE_BLADE = 1024;
		#endregion

		#region XML序列化
		/// <summary>
		/// 从XmlNode节点中得到一个节点串
		/// </summary>
		/// <param name="xmlnode"></param>
		/// <param name="elementstring"></param>
		/// <returns></returns>
		public static string DereializeElement(XmlNode xmlnode,string elementstring)
		{
			// The XPath is evaluated relative to xmlnode. A missing node yields null, while a
			// present but empty node yields "", so callers can tell the two apart.
			XmlNode node=xmlnode.SelectSingleNode(elementstring);
			if(node==null) return null;
			else return node.InnerText;
		}
		/// <summary>
		/// 解析整数字符串
		/// </summary>
		/// <param name="intstring"></param>
		/// <param name="defaultvalue"></param>
		/// <returns></returns>
		public static int ParseIntString(string intstring,int defaultvalue)
		{
			// Blank or whitespace-only input returns the default. Any other non-integer text is
			// not caught, so int.Parse's FormatException or OverflowException reaches the caller.
			if(intstring==null || intstring.Trim().Length==0) 
				return defaultvalue;
			else
				return int.Parse(intstring.Trim());
		}
		/// <summary>
		/// 解析浮点数字符串
		/// </summary>
		/// <param name="decimalstring"></param>
		/// <returns></returns>
		public static decimal ParseDecimalString(string decimalstring)
		{
			// Delegates with a zero default, so null, empty or unparsable text all come back as 0.
			return ParseDecimalString(decimalstring,new Decimal(0.0));
		}

		/// <summary>
		/// 解析浮点数字符串
		/// </summary>
		/// <param name="decimalstring"></param>
		/// <returns></returns>
		public static decimal ParseDecimalString(string decimalstring,decimal defaultvalue)
		{
			try
			{
				// The length check does not trim, so "  " reaches decimal.Parse, fails there, and
				// falls through to the catch and the default. Parsing uses the current culture's
				// separators.
				if(decimalstring==null || decimalstring.Length==0)
					return defaultvalue;
				else
					return decimal.Parse(decimalstring);
			}
			catch
			{
				return defaultvalue;
			}
		}
		/// <summary>
		/// 解析布尔字符串
		/// </summary>
		/// <param name="boolstring"></param>
		/// <param name="defaultvalue"></param>
		/// <returns></returns>
		public static bool ParseBooleanString(string boolstring,bool defaultvalue)
		{
			// The match is case-insensitive ("TRUE", "false" and the like) but exact otherwise, so
			// " true" with a space or "1" returns the default instead of throwing.
			if(boolstring==null || boolstring==string.Empty)
				return defaultvalue;
			else if(boolstring.ToUpper()==bool.FalseString.ToUpper() || boolstring.ToUpper()==bool.TrueString.ToUpper())
				return bool.Parse(boolstring);
			else
				return defaultvalue;
		}

		/// <summary>
		/// 将XML文件反序列化为对象 
		/// 由于忽略所有的命名空间，所以xml 文件的头部可以随意设置
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="objectType"></param>
		/// <returns></returns>
		public static object DeSerialize(string fileName,Type objectType)
		{
			// An empty file name returns a fresh instance created by the type's full name, which
			// needs a public parameterless constructor. A null name is not empty and goes on to
			// the StreamReader.
			if(fileName==string.Empty)
			{
				Assembly assembly=objectType.Assembly;
				return assembly.CreateInstance(objectType.ToString());
			}
			// Reading through a TextReader means a byte-order mark or, failing that, the system
			// default code page decides the decoding, not the XML declaration's encoding
			// attribute.
			StreamReader streamreader=new StreamReader(fileName,System.Text.Encoding.Default);
			object o=null;
			try
			{
				XmlSerializer xmlSerializer=new XmlSerializer(objectType);
				o=xmlSerializer.Deserialize(streamreader);
			}
			catch(Exception e)
			{
				// Deserialization errors are logged and swallowed, so a caller gets null both for
				// a bad file and for a file whose XML represents null. The reader is still closed
				// in finally.
				WriteLog(e.ToString());
			}
			finally
			{
				streamreader.Close();
			}
			return o;
		}

		/// <summary>
		/// 将XML片段反序列化为对象
		/// </summary>
		/// <param name="xmlfragment"></param>
		/// <param name="objecttype"></param>
		/// <returns></returns>
		public static object DeserializeXmlFragment(string xmlfragment,Type objecttype)
		{
			try
			{
				// The serializer constructor is inside the try as well, so an unserializable type
				// is logged and returns null just like malformed XML.
				XmlSerializer xmlSerializer=new XmlSerializer(objecttype);
				return xmlSerializer.Deserialize(new StringReader(xmlfragment));
			}
			catch(Exception e)
			{
				WriteLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// 将字节流Serializable 对象
		/// </summary>
		/// <param name="objectbytes"></param>
		/// <param name="objecttype">反序列化出的对象的类型</param>
		/// <returns></returns>
		public static object DeSerialize(byte[] objectbytes,System.Type objecttype)
		{
			// There is no try here: a malformed buffer throws to the caller. Because a raw stream
			// is given, the XML declaration or BOM selects the encoding.
			MemoryStream memoryStream=new MemoryStream(objectbytes);
			XmlSerializer xmlSerializer=new System.Xml.Serialization.XmlSerializer(objecttype) ; 
			object o=xmlSerializer.Deserialize(memoryStream) ; 
			return o;
		}
		
		/// <summary>
		/// 从Http返回流文件中获取对象
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="objectType"></param>
		/// <returns></returns>
		public static object DeSerializeForHttp(string filename,Type objectType)
		{
			object o=null;
			FileStream fileStream=null;
			try
			{
				// Exceptions from opening or deserializing propagate unchanged. The finally only
				// guarantees the file handle is released first.
				fileStream=new FileStream(filename,FileMode.Open);
				XmlSerializer xmlSerializer=new XmlSerializer(objectType);
				o=xmlSerializer.Deserialize(fileStream);
			}
			finally
			{
				if(fileStream!=null) fileStream.Close();
			}
			return o;
		}
		/// <summary>
		/// 从Http返回流中获取对象
		/// </summary>
		/// <param name="s"></param>
		/// <param name="objectType"></param>
		/// <returns></returns>
		public static object DeSerializeForHttp(Stream s,Type objectType)
		{
			object o=null;
			XmlSerializer xmlSerializer=new XmlSerializer(objectType);
			try
			{
				// Failure of the payload is logged with its full detail and rethrown as an empty
				// WebException, so callers handle a bad response like a network error and the
				// original cause is only in the log. The caller's stream is left open.
				o=xmlSerializer.Deserialize(s);
			}
			catch(Exception e)
			{
				WriteLog(e.ToString());
				throw new WebException("");
			}
			return o;
		}
		/// <summary>
		/// 将object序列化到指定的XML文件
		/// </summary>
		/// <param name="o"></param>
		/// <param name="filename"></param>
		public static void Serial(object o,string filename)
		{
			TextWriter writer=null;
			try
			{
				// o must be non-null because its runtime type drives the serializer. The target
				// file is overwritten, not appended, and written in GB2312, which the XML
				// declaration then also names.
				XmlSerializer xmlSerializer=new XmlSerializer(o.GetType());
				writer=new StreamWriter(filename, false, Encoding.GetEncoding("gb2312"));
				XmlSerializerNamespaces xns=new XmlSerializerNamespaces();
				// Mapping the empty prefix to the empty namespace stops XmlSerializer from
				// emitting the default xsi/xsd namespace declarations on the root element.
				xns.Add("", "");
				xmlSerializer.Serialize(writer,o,xns);
			}
			finally
			{
				if(writer!=null)
					writer.Close();

			}

		}
		
		public static void Serial(object o,Stream s)
		{
			
			XmlTextWriter writer=null;
			XmlSerializer xmlSerializer=new XmlSerializer(o.GetType());
			// The writer is not closed here, so the caller's stream stays open and remains the
			// caller's to close; output is GB2312 with the same namespace suppression as the file
			// overload.
			writer=new XmlTextWriter(s, Encoding.GetEncoding("gb2312"));
			XmlSerializerNamespaces xns=new XmlSerializerNamespaces();
			xns.Add("", "");
			xmlSerializer.Serialize(writer,o,xns);
		}
		
		#endregion
		#region 文件操作
		/// <summary>
		/// 删除目录及其子目录
		/// </summary>
		/// <param name="directoryname"></param>
		public static void DeleteDirectory(string directoryname)
		{
			// Clears attributes before deleting each file so read-only files do not block
			// File.Delete. Recursion does the same for every subdirectory before the directory
			// itself is removed.
			string[] filesnames=Directory.GetFiles(directoryname);
			foreach(string filename in filesnames)
			{
				File.SetAttributes(filename,FileAttributes.Normal);
				File.Delete(filename);
			}
			string[] subdirs=Directory.GetDirectories(directoryname);
			foreach(string subdir in subdirs)
				DeleteDirectory(subdir);
			// By this point all files and subdirectories have been removed by the loops, and the
			// recursive flag covers anything left. A missing directory already throws from
			// GetFiles above.
			Directory.Delete(directoryname,true);
		}


		#endregion
		#region 日志记录操作
		/// <summary>
		/// Lazily resolves the log threshold. A present but non-numeric setting leaves it at Info,
		/// while a numeric one is cast directly, so out-of-range numbers are accepted as they are.
		/// </summary>
		private static LogLevel MyLogLevel
		{
			get
			{
				if(myLogLevel==LogLevel.NotSet)
				{
					object level=ConfigurationSettings.AppSettings["loglevel"];
					if(level!=null && level.ToString().Length>0)
					{
						// Set before parsing so that a failed int.Parse, silently caught below,
						// still leaves a usable Info level cached.
						myLogLevel=LogLevel.Info;
						try
						{
							myLogLevel=(LogLevel)int.Parse(level.ToString());
						}
						catch{}
					}
				}
				return myLogLevel;
			}
		}

		/// <summary>
		/// 将软件信息写入日志
		/// </summary>
		/// <param name="logstring"></param>
		public static void WriteLog(string logstring)
		{
			// The single-argument helpers below differ only in the level they pass; network,
			// business and general messages all use Info, errors use Error.
			StaticLib.WriteLog(logstring,LogLevel.Info);
		}

		/// <summary>
		/// 将网络信息写入日志
		/// </summary>
		/// <param name="logstring"></param>
		public static void WrtieNetLog(string logstring)
		{
			StaticLib.WriteLog(logstring,LogLevel.Info);
		}
	
		/// <summary>
		/// 将错误信息写入日志
		/// </summary>
		/// <param name="logstring"></param>
		public static void WrtieErrorLog(string logstring)
		{
			StaticLib.WriteLog(logstring,LogLevel.Error);
		}

		/// <summary>
		/// 将业务信息写入日志
		/// </summary>
		/// <param name="logstring"></param>
		public static void WrtieBusinessLog(string logstring)
		{
			StaticLib.WriteLog(logstring,LogLevel.Info);
		}

		/// <summary>
		/// 根据不同的日志级别将字符串写入日志中
		/// </summary>
		/// <param name="logstring"></param>
		/// <param name="loglevel"></param>
		public static void WriteLog(string logstring, LogLevel loglevel)
		{
			// Example: loglevel=1 (Error) keeps Error messages (1) and drops Info (2). With no
			// setting, MyLogLevel is NotSet and every message is written.
			if(MyLogLevel!=LogLevel.NotSet && loglevel>MyLogLevel) return;
			
			// Logs go to a Log folder under the executable's directory, one file per product name,
			// created on demand.
			string logpath=Path.Combine(Application.StartupPath,"Log");
			if(!Directory.Exists(logpath)) Directory.CreateDirectory(logpath);
			string logfilename=Path.Combine(logpath,Application.ProductName+".txt");

			//每2M备份一次日志文件
			if(File.Exists(logfilename) && new FileInfo(logfilename).Length>2000000)
			{
				// When the file passes 2,000,000 bytes it becomes the single .bak copy,
				// overwriting any earlier backup, and logging restarts in an empty file.
				File.Copy(logfilename,logfilename+".bak",true);
				File.Delete(logfilename);
			}
			StreamWriter writer=null;
			try
			{
				// Each entry is appended in GB2312 as a time line, the calling assembly's full
				// name, the message, and a blank separator line.
				writer=new StreamWriter(logfilename,true,System.Text.Encoding.GetEncoding("gb2312"));
				writer.WriteLine("时间："+DateTime.Now.ToString("G"));
				// GetCallingAssembly reports the assembly of the code that called this method
				// directly.
				writer.WriteLine("调用模块："+Assembly.GetCallingAssembly().FullName);
				writer.WriteLine("信息："+logstring);
				writer.WriteLine();
			}
			finally
			{
				if(writer!=null)
					writer.Close();
			}
		}
		/// <summary>
		/// 将sql写入log
		/// </summary>
		/// <param name="sqlstring"></param>
		/// <param name="nsrsnm"></param>
		public static void WriteSqlLog(string sqlstring,string nsrsnm)
		{
			// SQL text is kept per nsrsnm value in its own subfolder of Log\KPLog. This log
			// ignores the level filter and the size rotation used by WriteLog.
			string logpath=Path.Combine(Application.StartupPath,string.Format("Log\\KPLog\\{0}",nsrsnm));
			if(!Directory.Exists(logpath)) Directory.CreateDirectory(logpath);
			// The yyyyMM suffix starts a new file each calendar month, and each call appends one
			// line.
			string logfilename=Path.Combine(logpath,"kplog"+DateTime.Now.ToString("yyyyMM")+".txt");

			StreamWriter writer=null;
			try
			{
				writer=new StreamWriter(logfilename,true,System.Text.Encoding.GetEncoding("gb2312"));
				writer.WriteLine(sqlstring);
			}
			finally
			{
				if(writer!=null)
					writer.Close();
			}
		}
		#endregion
		#region 字符串操作
		public static int GetStringLength(string s)
		{
			// Counts bytes in the system default ANSI encoding, not characters. Under a
			// double-byte code page such as GB2312 each Chinese character counts as 2, and null
			// counts as 0.
			if(s==null) return 0;
			else
				return System.Text.Encoding.Default.GetBytes(s).Length;
		}

		/// <summary>
		/// 根据WebException生成对应的说明信息
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public static string GetMessageFromWebException(WebException e)
		{
			string message=e.Message;
			// Protocol errors carry a server response, so the message is built from its HTTP
			// status description and code instead of e.Message.
			if(e.Status==WebExceptionStatus.ProtocolError)
			{
				message="HTTP 协议错误。\r\n";
				message=message+((HttpWebResponse)(e.Response)).StatusDescription+"("+((HttpWebResponse)(e.Response)).StatusCode+")";
			}			
			// Each status replaces the message independently. A status not listed here keeps the
			// exception's own Message text.
			if(e.Status==WebExceptionStatus.ConnectFailure)
				message="未能在传输级联系到远程服务点。";
			if(e.Status==WebExceptionStatus.ConnectionClosed)
				message="连接被过早关闭。";
			if(e.Status==WebExceptionStatus.KeepAliveFailure)
				message="指定 Keep-alive 标头的请求连接被意外关闭。";
			if(e.Status==WebExceptionStatus.MessageLengthLimitExceeded)
				message="当发送请求或从服务器接收响应时，会接收到超出指定限制的消息。";
			if(e.Status==WebExceptionStatus.NameResolutionFailure)
				message="名称解析服务未能解析主机名。";
			if(e.Status==WebExceptionStatus.Pending)
				message="内部异步请求挂起。";
			if(e.Status==WebExceptionStatus.ProxyNameResolutionFailure)
				message="名称解析服务未能解析代理主机名。";
			if(e.Status==WebExceptionStatus.ReceiveFailure)
				message="没有从远程服务器接收到完整响应。";
			if(e.Status==WebExceptionStatus.RequestCanceled)
				message="请求被取消。";
			if(e.Status==WebExceptionStatus.SecureChannelFailure)
				message="安全通道链接中发生错误。";
			if(e.Status==WebExceptionStatus.SendFailure)
				message="未能将完整请求发送到远程服务器。";
			if(e.Status==WebExceptionStatus.ServerProtocolViolation)
				message="此服务器响应不是有效的 HTTP 响应。";
			if(e.Status==WebExceptionStatus.Timeout)
				message="在请求的超时期限内未收到任何响应。";
			if(e.Status==WebExceptionStatus.TrustFailure)
				message="未能验证服务器证书。";
			if(e.Status==WebExceptionStatus.UnknownError)
				message="发生未知类型的异常。";
			// Every result, including an unlisted status, ends with a retry prompt on a new line.
			message +="\r\n请重试。";
			return message;

		}
		#endregion


		/// <summary>
		/// 判断两个时间是否为同一年同一月,为发票管理的信息维护时使用
		/// </summary>
		/// <param name="sbny1"></param>
		/// <param name="sbny2"></param>
		/// <returns></returns>
		public static bool EqualSBNY(DateTime sbny1, DateTime sbny2)
		{
			// Only year and month are compared; the day and time of day are ignored.
			return (sbny1.Year==sbny2.Year && sbny1.Month==sbny2.Month) ;
		}


		/// <summary>
		/// 输入申报年月，得到该月第一天，月调满顺延到下月的格式，申报月内数据可查
		/// </summary>
		/// <param name="columnname"></param>
		/// <param name="month"></param>
		/// <returns></returns>
		public static string GetMonthFilterString(string columnname,DateTime month )
		{
			// Subtracting the day number lands on the last day of the previous month: any day in
			// March gives the last day of February, whatever the day is.
			DateTime begin=month.AddDays(-month.Day) ;
			// One day after begin is the first of the target month, and adding a month gives the
			// first of the next month. So March yields the first of April as the exclusive upper
			// bound.
			DateTime end=begin.AddDays(1).AddMonths(1) ;
			// Both bounds are exclusive and written as #-delimited date literals, so the filter
			// keeps dates after the previous month's last day and before the next month's first
			// day, in other words the whole target month.
			string str=columnname+"<#"+end.ToString("yyyy-MM-dd")+"# AND "+columnname +">#"+begin.ToString("yyyy-MM-dd")+"#" ;
			return str ;
		}
		/// <summary>
		/// 告警对话框，带有叮的一声
		/// </summary>
		/// <param name="sMsg"></param>
		public static void WarningMsg(string sMsg)
		{
			// The beep is optional: where user32 cannot be loaded the TypeLoadException is
			// swallowed and only the warning dialog is shown.
			try { MessageBeep(BeepType.IconExclamation); } catch (TypeLoadException) { } //Mono 下没有 user32
			MessageBox.Show(sMsg,"警告", MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}
		/// <summary>
		/// 提示对话框
		/// </summary>
		/// <param name="sMsg"></param>
		public static void PromptMsg(string sMsg)
		{
			MessageBox.Show(sMsg,"提示", MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
		/// <summary>
		/// 提示对话框
		/// </summary>
		/// <param name="sMsg">提示消息框</param>
		public static void PromptMsg(string sMsg, Form owner)
		{
			MessageBox.Show(owner, sMsg,"提示", MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
		/// <summary>
		/// 带“是”、“否”按钮的询问对话框
		/// </summary>
		/// <param name="sMsg"></param>
		/// <returns></returns>
		public static DialogResult OptionMsg(string sMsg)
		{
			DialogResult dr;
			// Button1 (Yes) is the default, so pressing Enter answers Yes. Callers compare the
			// result with DialogResult.Yes or No.
			dr=MessageBox.Show(sMsg,"提示", 
				MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1); 
			return dr;
		}

		/// <summary>
		/// 带“是”、“否”按钮的询问对话框
		/// </summary>
		/// <param name="sMsg"></param>
		/// <returns></returns>
		public static DialogResult OptionMsgChinese(string sMsg)
		{
			DialogResult dr;
			// Same buttons, icon, caption and default button as OptionMsg.
			dr=MessageBox.Show(sMsg,"提示", 
				MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1); 
			return dr; 

		}
		/// <summary>
		/// 只是发出叮响
		/// </summary>
		public static void AlarmingBeep()
		{
			// Beep only, with no dialog, tolerant of a missing user32 as in WarningMsg.
			try { MessageBeep(BeepType.IconExclamation); } catch (TypeLoadException) { } //Mono 下没有 user32

		}
		/// <summary>
		/// 只是发出错误对话框
		/// </summary>
		/// <param name="sMsg"></param>
		public static void ErrMsg(string sMsg)
		{
			// MessageBoxIcon.Stop shows the same icon as Error and Hand.
			MessageBox.Show(sMsg,"错误", MessageBoxButtons.OK,MessageBoxIcon.Stop);
		}
		/// <summary>
		/// 测试字符串是否是数字
		/// </summary>
		/// <param name="NumString">输入字符串</param>
		/// <returns></returns>
		public static bool IsNumber(string NumString)
		{
			bool ret;
			try
			{
				double i =Convert.ToDouble(NumString);
				ret = true;
			}
			catch
			{
				ret=false;
			}
			return ret;
		}
		/// <summary>
		/// 测试字符串是否是合法的日期
		/// </summary>
		/// <param name="DateString">要测试的字符串</param>
		/// <param name="sFormat">要测试的日期格式</param>
		/// <returns></returns>
		public static bool IsValidDate(string DateString ,string sFormat )
		{
			bool ret;
			// A new DateTimeFormatInfo carries invariant-culture names, so month and day names in
			// sFormat must be English regardless of the machine's culture. Null input fails and
			// returns false.
			DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
			try
			{
				DateTime dt=DateTime.ParseExact (DateString,sFormat ,dtFormat );
				ret = true;
			}
			catch
			{
				ret=false;
			}
			return ret;
		}
		/// <summary>
		/// 将输入字符串解析为浮点数，如果输入不正确，则返回默认值0
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public static decimal ToDecimal(string number)
		{
			decimal ret=0;
			try
			{
				// Any failure, null input included, leaves ret at 0, so a genuine "0" and bad
				// input cannot be told apart.
				ret=decimal.Parse(number);
			}
			catch{}
			return ret;
		}

		/// <summary>
		/// 将decimal值转换成打印字符串，保留两位小数
		/// </summary>
		/// <param name="decimalValue"></param>
		/// <returns></returns>
		public static string DecimalToString(object decimalValue)
		{
			// An exact zero, or a null or DBNull value, gives "0". Other values are rounded
			// through the "n2" text, which may contain group separators that decimal.Parse
			// accepts, and reformatted with two decimals: 1234.567 gives "1,234.57" and then
			// "1234.57". A non-zero value that rounds to zero gives "0.00".
			if(decimalValue==null || decimalValue==DBNull.Value) return "0";
			else if(decimalValue is decimal)
				if((decimal)decimalValue==new decimal(0)) return "0";
					else
					return decimal.Parse(((decimal)decimalValue).ToString("n2")).ToString("#0.#0");
			else
				return decimal.Parse(decimal.Parse(decimalValue.ToString()).ToString("n2")).ToString("#0.#0");
		}
		/// <summary>
		/// 将输入字符串解析为浮点数，如果输入不正确，则返回默认值0
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public static double ToDouble(string number)
		{
			double ret=0;
			try
			{
				// Same pattern as ToDecimal: null or unparsable text yields 0 with no error.
				ret=double.Parse(number);
			}
			catch{}
			return ret;
		}
		/// <summary>
		/// 将输入字符串解析为整数，如果输入不正确，则返回默认值0
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public static int ToInt(string number)
		{
			int ret=0;
			try
			{
				// Values outside the int range also fall back to 0 because OverflowException is
				// caught like any other failure.
				ret=int.Parse(number);
			}
			catch{}
			return ret;
		}
		/// <summary>
		/// 将输入字符串解析为日期时间型，如果输入不正确，则返回当前时间
		/// </summary>
		/// <param name="datestring">日期格式的字符串</param>
		/// <returns></returns>
		public static DateTime ToDate(string datestring,string format)
		{
			// On failure the current time is returned, so a caller cannot distinguish bad input
			// from a string that happened to match now. The null provider means the current
			// culture.
			DateTime ret=DateTime.Now;
			try
			{
				ret=DateTime.ParseExact(datestring,format,null);
			}
			catch{}
			return ret;
		}
		public static DateTime ToDate(string datestring,string format,DateTime defaultvalue)
		{
			DateTime ret=defaultvalue;
			// Null or empty input skips parsing and returns the caller's default, as does any
			// parse failure.
			if(datestring!=null && datestring!="")
			{
				try
				{
					ret=DateTime.ParseExact(datestring,format,null);
				}
				catch{}
			}
			return ret;
		}

		
		/// <summary>
		/// 从Image生成二进制数据
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public static byte[] GenarateBytesFromImage(Image image)
		{
			MemoryStream ms=new MemoryStream();
			// The image is always re-encoded as JPEG regardless of its source format, so PNG
			// transparency or lossless data is not preserved.
			image.Save(ms,System.Drawing.Imaging.ImageFormat.Jpeg);
			byte[] picture=new byte[ms.Length];
			// Saving leaves the position at the end, so the stream is rewound before copying its
			// whole length into the array.
			ms.Position=0;
			ms.Read(picture,0,Convert.ToInt32(ms.Length));
			return picture;
		}


		/// <summary>
		/// 从指定文件读取数据并得到一个二进制数据
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static byte[] GenarateByteFromFile(string filePath)
		{
			FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			BinaryReader binaryReader = new BinaryReader(fileStream);
			// The whole file is read into memory in one call, with the length cast to int.
			byte[] picture=binaryReader.ReadBytes((int)fileStream.Length) ;
			binaryReader.Close();
			fileStream.Close();
			return picture;
		}

		

		/// <summary>
		/// 根据含路径的文件名计算CRC
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string GetCRC(string filename)
		{
			string result="";
			// Reset is called before any data so the checksum covers only this file.
			ICSharpCode.SharpZipLib.Checksums.Crc32 crc=new ICSharpCode.SharpZipLib.Checksums.Crc32();
			crc.Reset();
			FileStream fStream=null;
			try
			{
				fStream=new FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read,System.IO.FileShare.Read);
				byte[] b=new byte[fStream.Length];
				fStream.Read(b,0,b.Length);
				crc.Update(b);
				// The CRC is formatted as lowercase hex without padding, so a value of 0x0000ABCD
				// becomes "abcd" and an empty file gives "0". Comparisons against stored values
				// must use the same format.
				result=crc.Value.ToString("x");
			}
			finally
			{
				if(fStream!=null) fStream.Close();
			}
			return result;
		}

	    /// <summary>
		/// 设置Label的内容，支持同一行显示不完的内容
		/// </summary>
		/// <param name="label"></param>
		/// <param name="text"></param>
		public static void SetLabelText(Label label,string text)
		{
			IntPtr p;
			p = label.Handle;		
			// Reading label.Handle forces the window handle to exist so text can be measured in
			// the label's real device context.
			Graphics g=Graphics.FromHwnd(p);
            SizeF size=g.MeasureString(text,label.Font);
            int width=(int)size.Width;
            if(width>label.Width)
			{
				// The size is scaled by the ratio of available width to measured width. Example: a
				// 12pt font, a 200px label and 300px text give 12*(196.99/300), about 7.88pt. The
				// 3.01 margin keeps the result slightly narrower than the label.
				float fsize=(float)(label.Font.Size*((label.Width-3.01)/(width)));
				// The new font keeps only family and size. The shrink also persists, so a later
				// shorter text stays at the reduced size.
				label.Font=new System.Drawing.Font(label.Font.FontFamily, fsize);
			}
			label.Text=text;

		}
#region Windows API有关系统信息的函数

		/// <summary>
		/// 检查电脑是否连接到网络上
		/// </summary>
		/// <returns></returns>
		public static bool IsConnectedNet()
		{
			try
			{
				int state=0;
				// Both outcomes are written through the error log, so they appear whenever the log
				// level allows Error messages. Any exception, such as a missing wininet, also
				// returns false.
				bool flag =InternetGetConnectedState(ref state,0);
				if(!flag)
				{
                    WrtieErrorLog("电脑没有正常连接到网络！");
					return false;
				}
                WrtieErrorLog("电脑连接网络正常！");
				return true;

			}
			catch(Exception err)
			{
				WrtieErrorLog(err.Message +"\n\n"+err.StackTrace);
				return false;
			}

        }
		/// <summary>
		/// 设置系统的时间
		/// </summary>
		/// <param name="newDate">新的系统时间</param>
		public static void SetSystemDate(DateTime newDate)
		{
			// The current local time is read first so the fields not overwritten below
			// (milliseconds, day of week) hold sensible values. On platforms without Kernel32 the
			// TypeLoadException is swallowed and the clock stays unchanged.
			SystemTime sysDate = new SystemTime();
			//没有 Kernel32 时（Mono）系统时间不变
			try
			{
				// 获取现在的系统时间
				GetLocalTime(ref sysDate);
				// 替换为新的系统时间
				sysDate.wYear=(ushort)newDate.Year;
				sysDate.wMonth=(ushort)newDate.Month;
				sysDate.wDay=(ushort)newDate.Day;
				sysDate.wHour=(ushort)newDate.Hour;
				sysDate.wMinute=(ushort)newDate.Minute;
				sysDate.wSecond=(ushort)newDate.Second;
			
				// 设置系统时间
				SetLocalTime(ref sysDate);
			}
			catch (TypeLoadException)
			{
			}
		}
		/// <summary>
		/// 使用Win32API获取操作系统的版本信息，例如：Microsoft Windows XP Professional Build 2600 (Service Pack 1)
		/// </summary>
		/// <returns>返回系统的版本信息，如果获取故障，则返回操作系统返回的错误代码</returns>
		public static string GetWindowsAPIOSVersion()       
		{
			string product_type=String.Empty; 

			OSVERSIONINFOEX osVersionInfo=new OSVERSIONINFOEX();
			OSVERSIONINFO osVersionInfo1=new OSVERSIONINFO();
			// GetVersionEx decides from dwOSVersionInfoSize which structure layout it fills, so
			// the size must be set before the call.
			osVersionInfo.dwOSVersionInfoSize=(ushort)Marshal.SizeOf(typeof(OSVERSIONINFOEX)); 

			bool bExtInfoSucceed;
			// bExtInfoSucceed records whether the extended fields (product type, suite mask) are
			// valid, and it later decides between those fields and the registry for the edition
			// text.
			if((bExtInfoSucceed=GetVersionEx(ref osVersionInfo))==false) 
			{      
				int dwRet=Marshal.GetLastWin32Error(); 

				// Fallback path: retry with the smaller structure. If that fails too, the Win32
				// error code is returned as the result string.
				osVersionInfo1.dwOSVersionInfoSize=(ushort)Marshal.SizeOf(typeof(OSVERSIONINFO));      

				if(GetVersion(ref osVersionInfo1)==false)   
					return Marshal.GetLastWin32Error().ToString();        

				// Only the fields common to both structures are copied. wProductType and
				// wSuiteMask stay zero, which is why the registry branch is used when
				// bExtInfoSucceed is false.
				osVersionInfo.dwOSVersionInfoSize         =osVersionInfo1.dwOSVersionInfoSize;  
				osVersionInfo.dwMajorVersion              =osVersionInfo1.dwMajorVersion;       
				osVersionInfo.dwMinorVersion              =osVersionInfo1.dwMinorVersion;       
				osVersionInfo.dwBuildNumber               =osVersionInfo1.dwBuildNumber;        
				osVersionInfo.dwPlatformId                =osVersionInfo1.dwPlatformId;         
				osVersionInfo.szCSDVersion                =osVersionInfo1.szCSDVersion;         
			}        
			

			// dwPlatformId 2 is the NT family, 1 is Windows 95/98/Me, and 0 is Win32s. Any other
			// value returns an empty string.
			switch(osVersionInfo.dwPlatformId)       
			{        
				case 2: 
					if(osVersionInfo.dwMajorVersion==5 && osVersionInfo.dwMinorVersion==2) 
						product_type="Microsoft Windows Server 2003 family";        
					if(osVersionInfo.dwMajorVersion==5 && osVersionInfo.dwMinorVersion==1) 
						product_type="Microsoft Windows XP ";        
					if(osVersionInfo.dwMajorVersion==5 && osVersionInfo.dwMinorVersion==0) 
						product_type="Microsoft Windows 2000 ";        
					// These checks only name major 5 (minor 0 to 2) and major 4 or below. For
					// other versions the base name stays empty, and only the edition and
					// service-pack text below are appended.
					if(osVersionInfo.dwMajorVersion<=4)         
						product_type="Microsoft Windows NT ";         

					// Example: XP (5.1) with a workstation product type, no personal-suite bit,
					// CSD "Service Pack 1" and build 2600 produces "Microsoft Windows XP
					// Professional Service Pack 1 Build 2600".
					if(bExtInfoSucceed) 
					{        
						if(osVersionInfo.wProductType==VER_NT_WORKSTATION) 
							if(osVersionInfo.dwMajorVersion==4)         
								product_type+="Workstation 4.0 ";
							else if((osVersionInfo.wSuiteMask & VER_SUITE_PERSONAL)!=0)        
								product_type+="Home Edition ";         
							else         
								product_type+="Professional ";         
						else if(osVersionInfo.wProductType==VER_NT_SERVER) 
							if(osVersionInfo.dwMajorVersion==5 && osVersionInfo.dwMinorVersion==2) 
							{ 
								// For 5.2 servers the suite bits are checked in priority order:
								// Datacenter first, then Enterprise. Web Edition requires the
								// suite mask to equal the blade flag exactly.
								if((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER)!=0)      
									product_type+="Datacenter Edition ";        
								else if((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE)!=0)      
									product_type+="Enterprise Edition "; 
								else if(osVersionInfo.wSuiteMask ==VER_SUITE_BLADE)      
									product_type+="Web Edition "; 
								else         
									product_type+="Standard Edition "; 
							} 
							else if(osVersionInfo.dwMajorVersion==5 && osVersionInfo.dwMinorVersion==0) 
							{        
								if((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER)!=0)      
									product_type+=" Datacenter Server ";        
								else if((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE)!=0)      
									product_type+=" Advanced Server ";         
								else         
									product_type+=" Server "; 
							} 
							else if((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE)!=0)      
								product_type+="Server 4.0, Enterprise Edition "; 
							else         
								product_type+="Server 4.0 "; 
					} 
					else 
					{         
						// Without extended info the edition comes from the ProductOptions registry
						// key. A missing key or value returns just the base name.
						RegistryKey myKey=Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\ProductOptions");        
						if(myKey==null) return product_type;       

						object value=myKey.GetValue("ProductType");      
						if(value==null) 
						{ 
							myKey.Close(); 
							return product_type; 
						}        
						myKey.Close();        
						// WINNT, LANWANNT and SERVERNT map to workstation, server and advanced
						// server. Any other value adds nothing, but the version number is still
						// appended.
						switch(value.ToString().ToUpper())        
						{        
							case "WINNT":         
								product_type+="Workstation"; 
								break;         
							case "LANWANNT": 
								product_type+="Server"; 
								break;         
							case "SERVERNT": 
								product_type+="Advanced Server"; 
								break;         
						}         
						// The version is appended with no separator, as "major.minor".
						product_type+=osVersionInfo.dwMajorVersion.ToString()+"."+osVersionInfo.dwMinorVersion.ToString();    
					} 
					// On NT 4 with Service Pack 6, the presence of the Q246009 hotfix registry key
					// is taken to mean SP6a.
					if(osVersionInfo.dwMajorVersion==4 && osVersionInfo.szCSDVersion=="Service Pack 6") 
					{         
						RegistryKey 
						myKey=Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Hotfix\\Q246009");      
						if(myKey==null)        
							product_type=product_type+" (Build "+osVersionInfo.szCSDVersion+
							osVersionInfo.dwBuildNumber.ToString()+")"; 
						else 
						{
							myKey.Close(); 
							product_type=product_type+"Service Pack 6a (Build "
							+osVersionInfo.dwBuildNumber.ToString()+")"; 
						} 
					} 
					else //windows NT 4.0 prior to SP6a         
						product_type=product_type+osVersionInfo.szCSDVersion+
						" Build "+osVersionInfo.dwBuildNumber.ToString();          
					break; 

				// In the 9x family the minor version tells 95 (0), 98 (10) and Me (90) apart, and
				// the second character of the CSD string selects the sub-release.
				case 1:
					if(osVersionInfo.dwMajorVersion==4 && osVersionInfo.dwMinorVersion==0) 
					{                   
						product_type="Microsoft Windows 95 "; 
						if(osVersionInfo.szCSDVersion[1]=='C' || 
							osVersionInfo.szCSDVersion[1]=='B') 
							product_type="OSR2 " ; 
					}  
					if(osVersionInfo.dwMajorVersion==4     && osVersionInfo.dwMinorVersion==10)    
					{             
						product_type="Microsoft Windows 98 "; 
						if(osVersionInfo.szCSDVersion[1]=='A') 
							product_type+="第二版 " ; 
					} 

					if(osVersionInfo.dwMajorVersion==4 && osVersionInfo.dwMinorVersion==90)  
						product_type="Microsoft Windows Millennium Edition";        
					break;                 

				// Win32s reports no further detail, so only the fixed name is returned.
				case 0:                       
					product_type="Microsoft Win32s";        
					break; 
			}

			return product_type; 
		}  
		/// <summary>
		/// 使用Dotnet的元素获取操作系统的版本信息， 例如：Windows XP
		/// </summary>
		/// <returns>返回操作系统的描述字符串，如果获取故障则返回 String.Empty</returns>
		public static string GetDotnetOSVersion()
		{
			// The name is derived from Environment.OSVersion alone. Version combinations not
			// listed below fall through to an empty string.
			OperatingSystem os=Environment.OSVersion;            
			switch(os.Platform)
			{
				case PlatformID.Win32Windows:  
					switch(os.Version.Minor)
					{
						case 0: 	
							return "Windows 95"; 								     
						case 10:       
							if(os.Version.Revision.ToString()=="2222A")  
								return "Windows 98 Second Edition";    
							else       
								return "Windows 98";       
						case 90:
							return "Windows Me";
					}
					break;
				case PlatformID.Win32NT:      
					switch(os.Version.Major)
					{
						case 3:       
							return "Windows NT 3.51"; 
						case 4:             
							return "Windows NT 4.0";              
						// Any NT 5.x other than 5.0 is reported as "Windows XP", including 5.2.
						// Major versions above 5 return an empty string.
						case 5:              
							if(os.Version.Minor==0)
								return "Windows 2000";                       
							else               
								return "Windows XP";        
					}
					break;
			} 
			return string.Empty;
		}
		/// <summary>
		/// 获取CPU类型
		/// </summary>
		/// <returns></returns>
		public static string GetCPUType()
		{
			// The first processor's registry key is read without write access. If the key is
			// missing an empty string is returned.
			RegistryKey rKey=Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0",false);
			string retStr=string.Empty;

			if (rKey==null)
				return retStr;

			retStr = rKey.GetValue("ProcessorNameString") as string;
			
			// When no brand string is stored, the numeric processor type from GetSystemInfo is
			// returned as text instead.
			if (retStr==null||retStr.Trim().Length==0)
			{
				SYSTEM_INFO systemInfo=GetSystemInfo();
				retStr=systemInfo.dwProcessorType.ToString();
			}
			rKey.Close();
			return retStr;

		}
		/// <summary>
		/// 获取CPU主频
		/// </summary>
		/// <returns></returns>
		public static string GetCPUSpeed()
		{
			RegistryKey rKey=Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0",false);
			string retStr=string.Empty;

			if (rKey==null)
				return retStr;

			// "~MHz" holds the clock speed as a number, returned in its ToString form, for example
			// "2400". A missing value leaves the result empty.
			object o = rKey.GetValue("~MHz");
			if(o!=null) retStr = o.ToString();
			
			rKey.Close();
			return retStr;
		}
		/// <summary>
		/// 获取系统信息
		/// </summary>
		/// <returns></returns>
		public static SYSTEM_INFO GetSystemInfo()
		{
			SYSTEM_INFO si=new SYSTEM_INFO(); 
			// The structure is filled in place through the ref argument and returned by value.
			WindowsAPI.GetSystemInfo(ref si);
			return si;
		}

#endregion


#region 安全登录系统中加密解密协议包的函数

		/// <summary>
		/// 使用缺省的iv向量，对orignalString进行加密，返回加密后的字符串
		/// </summary>
		/// <param name="orignalString"></param>
		/// <returns></returns>
		public static string Encrypt(string orignalString)
		{
			// Uses the built-in Base64 IV and key constants, decoded on every call. The output is
			// Base64 text and can be reversed with Decrypt(string).
			byte[] iv=Convert.FromBase64String(ivBase64String);
			return Encrypt(orignalString,iv);
		}

		/// <summary>
		/// 将原始串orignalString使用iv向量和缺省密钥进行加密
		/// </summary>
		/// <param name="orignalString"></param>
		/// <param name="iv"></param>
		/// <returns></returns>
		public static string Encrypt(string orignalString,byte[] iv)
		{
			// Only the IV is caller-supplied here, and the same IV must be passed to
			// Decrypt(string, byte[]) to recover the text.
			return EncryptWithKey(orignalString,Convert.FromBase64String(keyBase64String),iv);
		}

		/// <summary>
		/// 加密字符串到文件
		/// </summary>
		/// <param name="orignalString"></param>
		/// <param name="fileName"></param>
		public static void EncryptSN(string orignalString,string fileName)
		{
			string hardDriveID=string.Empty;
            
			if ( hardDriveID.Length >= 16 ) 
				hardDriveID = hardDriveID.Substring( 0, 16 );
			else
				hardDriveID = hardDriveID + new string( '0', 16 - hardDriveID.Length );
			
			// The IV is the default-encoding bytes of a fixed string, and the key is the separate
			// serial-number constant, not the one used by Encrypt.
			byte[] iv = System.Text.Encoding.Default.GetBytes( "<SN_ENCRYPT_IV_PLACEHOLDER>" );
			byte[]key =Convert.FromBase64String(snKeyBase64String);
			// FileMode.Create overwrites an existing serial-number file.
			FileStream fStream=new FileStream(fileName,FileMode.Create);
			// The Base64 result is decoded back so the file holds raw cipher bytes; DecryptSN
			// re-encodes them before decrypting.
			byte[] encryptedBytes=Convert.FromBase64String(EncryptWithKey(orignalString,key,iv));
			fStream.Write(encryptedBytes,0,encryptedBytes.Length);
			fStream.Close();
		}

		/// <summary>
		/// 使用指定的密钥和初始化向量对指定的字符串进行加密
		/// </summary>
		/// <param name="orignalString"></param>
		/// <param name="key"></param>
		/// <param name="iv"></param>
		/// <returns></returns>
		private static string EncryptWithKey(string orignalString,byte[] key,byte[] iv)
		{
			// RijndaelManaged is used with its default mode and padding, so the ciphertext is
			// padded to whole blocks and the key and IV lengths must be ones Rijndael accepts.
			RijndaelManaged rm=new RijndaelManaged();
			byte[] encryptedBytes;
			ICryptoTransform cdTransform=rm.CreateEncryptor(key, iv);
			MemoryStream memStream=new MemoryStream();
			CryptoStream cStream=new CryptoStream(memStream,cdTransform, CryptoStreamMode.Write);
			// Text is turned into bytes with the system default ANSI encoding, so encryption and
			// decryption must run under the same code page for non-ASCII text to round-trip.
			byte[] orignalBytes=Encoding.Default.GetBytes(orignalString);
			cStream.Write(orignalBytes,0,orignalBytes.Length);
			// FlushFinalBlock writes the padded final block; without it memStream would lack the
			// last block and decryption would fail.
			cStream.FlushFinalBlock();
			encryptedBytes=memStream.ToArray();
			return Convert.ToBase64String(encryptedBytes);
		}
		/// <summary>
		/// 使用缺省的iv向量和密钥对经过加密的字符串进行解密
		/// </summary>
		/// <param name="encryptedString"></param>
		/// <returns></returns>
		public static string Decrypt(string encryptedString)
		{
			// Mirror of Encrypt(string): same built-in IV and key, with Base64 input expected.
			byte[] iv=Convert.FromBase64String(ivBase64String);
			return Decrypt(encryptedString,iv);
		}
		/// <summary>
		/// 使用传入的iv向量和缺省密钥对传入的字符串进行解密
		/// </summary>
		/// <param name="encryptedString"></param>
		/// <param name="iv"></param>
		/// <returns></returns>
		public static string Decrypt(string encryptedString,byte[] iv)
		{
			byte[] key=Convert.FromBase64String(keyBase64String);
			return DecryptWithKey(encryptedString,key,iv);
		}
		/// <summary>
		/// 解密序列号
		/// </summary>
		/// <param name="fileName">序列号文件的名称</param>
		/// <returns></returns>
		public static string DecryptSN(string fileName)
		{
			// Passes an empty drive id, so only the file contents and the fixed key and IV
			// determine the result.
			return DecryptSN(fileName,string.Empty);
		}
		/// <summary>
		/// 解密序列号
		/// </summary>
		/// <param name="fileName">序列号文件的名称</param>
		/// <param name="hardDriveID">硬盘号</param>
		/// <returns></returns>
		public static string DecryptSN(string fileName,string hardDriveID)
		{
			FileStream fStream=new FileStream(fileName,FileMode.Open);
			ArrayList ar=new ArrayList();
			int nb=1024;
			int n=0;
			byte[] bytesRead=new byte[nb];
			// Reads the file in 1024-byte chunks, adding only the bytes actually read, until Read
			// returns 0. n ends up as the total file length.
			while(true)
			{
				int readlen=fStream.Read(bytesRead,0,nb);
				if(readlen>0)
				{
					byte[] f=new byte[readlen];
					Array.Copy(bytesRead,f,readlen);
					ar.AddRange(f);
					n+=readlen;
				}
				else
				{
					break;
				}
			}
			fStream.Close();
			byte[] encryptedBytes=new byte[n];
			ar.CopyTo(0,encryptedBytes,0,n);
			
			if ( hardDriveID.Length >= 16 ) 
				hardDriveID = hardDriveID.Substring( 0, 16 );
			else
				hardDriveID = hardDriveID + new string( '0', 16 - hardDriveID.Length );
			
			byte[] iv = System.Text.Encoding.Default.GetBytes( "<SN_DECRYPT_IV_PLACEHOLDER>" );
			byte[]key =Convert.FromBase64String(snKeyBase64String);
			// The raw bytes are converted to Base64 only because DecryptWithKey takes Base64 text;
			// it decodes them straight back.
			return DecryptWithKey(Convert.ToBase64String(encryptedBytes),key,iv);
		}
		/// <summary>
		/// 使用指定的密钥和初始化向量对指定的字符串进行解密
		/// </summary>
		/// <param name="encryptedString"></param>
		/// <param name="key"></param>
		/// <param name="iv"></param>
		/// <returns></returns>
		public static string DecryptWithKey(string encryptedString,byte[] key,byte[] iv)
		{
			RijndaelManaged rm=new RijndaelManaged();
			byte[] orignalBytes;
			byte[] encryptedBytes=Convert.FromBase64String(encryptedString);
			ICryptoTransform cdTransform=rm.CreateDecryptor(key, iv);
			MemoryStream memStream=new MemoryStream(encryptedBytes);
			CryptoStream cStream=new CryptoStream(memStream,cdTransform, CryptoStreamMode.Read);
			// The plaintext is never longer than the ciphertext, so a buffer of ciphertext length
			// is enough. Unused trailing bytes stay zero.
			orignalBytes=new byte[encryptedBytes.Length];
			cStream.Read(orignalBytes,0,orignalBytes.Length);
			// new char[1] is a single NUL character, so trailing padding zeros are trimmed.
			// Example: 5 plaintext bytes produce a 16-byte ciphertext and buffer, and the 11
			// trailing zeros are removed. Plaintext that itself ends in NUL characters loses them
			// too.
			return 	Encoding.Default.GetString(orignalBytes).TrimEnd(new char[1]);
		}
#endregion

#region 安全加密解密时使用的KEY
		/// <summary>
		/// These Base64 constants are the defaults used by Encrypt and Decrypt; data encrypted with
		/// them can only be read back with the same values.
		/// </summary>
		private const string ivBase64String  = "fnl1DzQAKwAf5sy+ckcs8Q==";
		private const string keyBase64String = "H7N9P88jGKAu7DTda/zoGVpAShMjlhW2SP/Oiw3BDNg=";
		
		private const string snKeyBase64String = "<SN_KEY_BASE64_PLACEHOLDER>";

#endregion

#region 禁用关闭按钮

		/// <summary>
		/// 屏蔽窗体关闭按钮
		/// </summary>
		/// <param name="formHandle">窗体句柄</param>
		/// <returns></returns>
		public static bool DisableFormCloseButton(int formHandle)
		{
			// GetSystemMenu with revert 0 returns the form's own system menu, so greying SC_CLOSE
			// there also disables the title-bar close button and Alt+F4's menu entry.
			int hMenu = 0; //菜单句柄

			//获取窗体的系统菜单并禁用关闭按钮
			hMenu = GetSystemMenu((int)formHandle, bRevert);
			int iRetValue = 0;
			// EnableMenuItem returns the item's previous state, or -1 if SC_CLOSE is not in the
			// menu.
			iRetValue = EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
			// Only the missing-item case counts as failure; a close item that was already grey
			// still returns true.
			if (iRetValue == ERROR)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
#endregion
	}
}
