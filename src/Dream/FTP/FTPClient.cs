/*
 * Abstract FTP client that runs one control connection and sends commands and reads replies over
 * it, while file and listing data go over data sockets that callers open and pass in. The private
 * fields nts, reader and tcp are set when FTPConnection succeeds, and every command method reads
 * and writes through them, so a connection must exist before any command is sent. Each data method
 * sends its command and reads the first reply. If checkCommand accepts that reply, it moves the
 * data, closes the socket, then reads the completion reply. Failures come back as a response
 * holding a synthetic "600 <message>" reply instead of an exception. Subclasses supply the login
 * step through FtpLogin.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

using AllaDex.Soft.Development.dream_tools.Dream;
using AllaDex.Soft.Development.dream_tools.Dream.Log;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
	/// <summary>
	/// Summary description for FTPClient.
	/// </summary>
	public abstract class FTPClient
	{
        /// <summary>
        /// Control-channel stream. It is written by both SendData(String) overloads and IsLogin,
        /// and is replaced on each connection attempt. Several data methods declare a local also
        /// named nts, which hides this field inside them.
        /// </summary>
        private NetworkStream nts;
        /// <summary>
        /// Wraps nts with Shift-JIS decoding. Each control reply is read through it line by line,
        /// so any unread reply lines stay queued and are returned to the next reader.
        /// </summary>
        private StreamReader reader; //コントロール通信用の受信リーダー
        /// <summary>
        /// Closed and replaced on every connection attempt. FTPConnected checks its Connected flag
        /// before sending NOOP.
        /// </summary>
        private TcpClient tcp;
        /// <summary>
        /// Connection settings: host, port and the send/receive timeout used by _FTPConnection.
        /// </summary>
        private FTPInfo finfo;

        /// <summary>
        /// Lets subclasses read or swap the settings. A new value only takes effect at the next
        /// FTPConnection call.
        /// </summary>
        protected FTPInfo fInfo
        {
            get { return finfo; }
            set { finfo = value; }
        }

        /// <summary>
        /// Only stores the settings. No socket is opened until FTPConnection runs.
        /// </summary>
        protected FTPClient(FTPInfo info)
        {
            finfo = info;
        }

        /// <summary>
        /// サーバに接続してログインする
        /// </summary>
        /// <returns>ログインできたかどうか</returns>
        public abstract bool FtpLogin();

        #region FTP通信処理群

        /// <summary>
        /// Sends one control command and reads its full reply. isNoFTPLog only switches the log
        /// level between FTP and INFO. Any exception becomes a "600 &lt;message&gt;" reply, so
        /// callers always get a response object back.
        /// </summary>
        protected FTPResponse ExecFTPCommand(String command , bool isNoFTPLog = false)
        {
            FTPResponse response = new FTPResponse();

            try
            {
                // Command is set before sending, so even a failure response records which command
                // caused it.
                response.Command = command;


                if (!isNoFTPLog)
                {
                    this.SendData(command);
                    response.setResponse(this.ReceiveData());
                }
                else
                {
                    this.SendDataNoFTPLog(command);
                    response.setResponse(this.ReceiveDataNoFTPLog());
                }

            }

            catch (NullReferenceException e)
            {
                // Hit, for example, when no connection exists (nts is null) or when the server
                // closed the control stream and ReadLine returned null. This branch is not logged,
                // unlike the general catch below.
                response.setResponse("600 " + e.Message + "\r\n");
                return response;
            }

            catch (Exception e)
            {
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                Logger.LOG_LEVEL_ERROR, e, false);
                response.setResponse("600 " + e.Message + "\r\n");
                return response;
            }

            return response;
        }

        /// <summary>
        /// Upload. socket must already be a connected data socket and stream an open local file.
        /// Because both are ref parameters, the caller's socket variable is null afterwards, and
        /// the file stream is closed by the inner SendData.
        /// </summary>
        protected FTPResponse ExecUploadCommand(String command ,ref Socket socket , ref FileStream stream , ref FrmTransferProgress f) 
        {
            FTPResponse response = new FTPResponse();
            
            try
            {
                response.Command = command;
                this.SendData(command);
                response.setResponse(this.ReceiveData());

                // The file is only pushed when checkCommand accepts the preliminary reply.
                // Otherwise the socket is closed unused in the finally block.
                if (response.checkCommand())
                {
                    f.setTransferVolume("転送開始中");
                    f.setProgressIncrement(0);
                    this.SendData(ref socket, ref stream ,ref f);
                }
            }

            catch (Exception e)
            {
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_ERROR, e, false);
                response.setResponse("600 " + e.Message + "\r\n");
                return response;

            }
            finally
            {
                // The finally block also runs after the catch block's return. Changes it makes to
                // response still reach the caller because the same object is returned. The data
                // socket is closed first because the server only sends its transfer-completion
                // reply once the data connection has ended.
                if (socket != null)
                {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    socket = null;
                }
                // The second reply is read only when the stored reply passes checkCommand. After
                // the catch block has put in the 600 text, whether this read happens depends on
                // checkCommand's verdict on that text.
                if (response.checkCommand())
                {
                    // Stored apart from the first reply, so StatusCode and Msg still describe the
                    // preliminary reply.
                    response.setSocketSendDataResponse(this.ReceiveData());
                }
            }

            return response;
        }



        /// <summary>
        /// FTPダウンロード
        /// </summary>
        /// <param name="command"></param>
        /// <param name="socket"></param>
        /// <param name="stream"></param>
        /// <returns></returns>
        protected FTPResponse ExecDownloadCommand(String command,ref Socket socket, ref FileStream stream ,ref FrmTransferProgress f)
        {
            // Download counterpart of ExecUploadCommand. It writes the data connection into stream
            // and reports progress against a size taken from the reply text.
            FTPResponse response = new FTPResponse();

            try
            {

                response.Command = command;
                //コマンド送信
                this.SendData(command);
                response.setResponse(this.ReceiveData());

                if (response.checkCommand())
                {
                    // Progress is reset before the first byte arrives.
                    f.setTransferVolume("受信開始中");
                    f.setProgressIncrement(0);

                    //ダウンロードサイズの取得
                    //拡張バイナリモードでのみバイト指定が
                    String fileSizeString = "0";
                
                    //拡張バイナリモードのバイト指定を取得
                    MatchCollection fileSizeMatch = Regex.Matches(response.Msg , "[0-9]* bytes|[0-9]* Bytes");

                    if (fileSizeMatch.Count > 0)
                    {
                        // Example: a reply containing "(1234 bytes)" matches "1234 bytes", and
                        // stripping "bytes" and the spaces leaves "1234". If " bytes" appears with
                        // no digits before it, the match is " bytes", the result is empty, and
                        // long.Parse throws into the catch, giving a 600 reply.
                        fileSizeString = fileSizeMatch[0].Value;
                        fileSizeString = Regex.Replace(fileSizeString , "bytes|Bytes| " , "");
                        fileSizeString = fileSizeString.Trim();
                    }
                   
            
                    // 0 is passed when the reply carries no byte count.
                    this.DownloadReciveData(ref socket , ref stream ,ref f,long.Parse(fileSizeString));

                }


            }

            catch (Exception e)
            {
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_ERROR, e, false);
                response.setResponse("600 " + e.Message + "\r\n");
                return response;

            }

            finally
            {
                if (socket != null)
                {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    socket = null;
                }
                if (response.checkCommand())
                {
                    response.setSocketSendDataResponse(this.ReceiveData());
                }
            }

            return response;
        }

        /// <summary>
        /// Same flow as ExecDownloadCommand without a progress form. The parsed size is passed on,
        /// but only the byte copy matters here.
        /// </summary>
        protected FTPResponse ExecTempDownloadCommand(String command, ref Socket socket, ref FileStream stream)
        {
            FTPResponse response = new FTPResponse();

            try
            {

                response.Command = command;
                //コマンド送信
                this.SendData(command);
                response.setResponse(this.ReceiveData());

                if (response.checkCommand())
                {
                    //ダウンロードサイズの取得
                    //拡張バイナリモードでのみバイト指定が
                    String fileSizeString = "0";
                
                    //拡張バイナリモードのバイト指定を取得
                    MatchCollection fileSizeMatch = Regex.Matches(response.Msg , "[0-9]* bytes|[0-9]* Bytes");

                    if (fileSizeMatch.Count > 0)
                    {
                        fileSizeString = fileSizeMatch[0].Value;
                        fileSizeString = Regex.Replace(fileSizeString , "bytes|Bytes| " , "");
                        fileSizeString = fileSizeString.Trim();
                    }
                   
            
                    this.TempDownloadReciveData(ref socket , ref stream ,long.Parse(fileSizeString));

                }


            }

            catch (Exception e)
            {
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_ERROR, e, false);
                response.setResponse("600 " + e.Message + "\r\n");
                return response;

            }

            finally
            {
                if (socket != null)
                {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    socket = null;
                }
                if (response.checkCommand())
                {
                    response.setSocketSendDataResponse(this.ReceiveData());
                }
            }

            return response;
        }


        /// <summary>
        /// PASV通信後通信を受けとり、すぐ閉じる
        ///戻り値でごみメッセージが返ってきても無視
        /// </summary>
        /// <param name="command"></param>
        /// <param name="socket"></param>
        /// <returns></returns>
        protected FTPResponse ExecPasvCommand(String command,ref Socket socket, bool isNoFTPLog=false)
        {
            FTPResponse response = new FTPResponse();

            try
            {
                response.Command = command;

                if (!isNoFTPLog)
                {
                    this.SendData(command);
                    response.setResponse(this.ReceiveData());
                }
                else
                {
                    this.SendDataNoFTPLog(command);
                    response.setResponse(this.ReceiveDataNoFTPLog());

                }


                if (response.checkCommand())
                {
                    if (!isNoFTPLog)
                    {
                        // ReceiveData(ref socket) blocks until the server closes the data
                        // connection.
                        response.ReceivSocketDataMsg = this.ReceiveData(ref socket);
                    }
                    else
                    {
                        response.ReceivSocketDataMsg = this.ReceiveDataNoFTPLog(ref socket);
                    }

                }
                else
                {
                    // When the preliminary reply is rejected, its code and message are copied
                    // here, so callers that only read ReceivSocketDataMsg still see the server's
                    // answer.
                    response.ReceivSocketDataMsg = response.StatusCode+ response.Msg;
                    
                }

            }

            catch (Exception e)
            {
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                             System.Reflection.MethodBase.GetCurrentMethod().Name,
                                             Logger.LOG_LEVEL_ERROR, e, false);
                response.setResponse("600 " + e.Message + "\r\n");
                return response;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    socket = null;
                }

                if (response.checkCommand())
                {
                    response.setSocketSendDataResponse(this.ReceiveData());
                }


            }

            return response;
        }

        /// <summary>
        /// Like ExecPasvCommand, but the data socket stays open and a reader on it is returned, so
        /// output can be consumed line by line. The caller must later pass both the socket and the
        /// reader to CloseReader. On any failure the error is logged and null is returned.
        /// </summary>
        protected StreamReader ExecPasvCommandReader(String command, ref Socket socket)
        {
            FTPResponse response = new FTPResponse();

            try
            {
                response.Command = command;
                this.SendDataNoFTPLog(command);
                response.setResponse(this.ReceiveDataNoFTPLog());


                if (response.checkCommand())
                {
                    return this.ReceiveDataReaderNoFTPLog(ref socket);
                }
                else
                {
                    // Throwing routes a rejected reply into the catch, so the caller sees null
                    // rather than a reader.
                    throw new Exception(response.Msg);

                }

            }

            catch (Exception e)
            {
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                           System.Reflection.MethodBase.GetCurrentMethod().Name,
                                           Logger.LOG_LEVEL_ERROR, e, false);
                response.setResponse("599 " + e.Message + "\r\n");
                return null;
            }

        }

        /// <summary>
        /// Ends a read started by ExecPasvCommandReader. It closes the data socket, nulls the
        /// caller's socket variable, closes the reader, then reads the pending completion reply.
        /// The reply read is unconditional, so calling this when no transfer was started would
        /// block until the receive timeout.
        /// </summary>
        protected void CloseReader(ref Socket socket , ref StreamReader reader)
        {
            if (socket != null)
            {
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
                socket = null;
            }

            if (reader!=null)
            {
                reader.Close();
            }

            // Consumes the completion reply so the control channel is in step for the next
            // command. The reply is only logged.
            this.ReceiveDataNoFTPLog();

        }



        /// <summary>
        /// コントロール通信用データ受信変数
        /// </summary>
        /// <returns></returns>
        private String ReceiveData()
        {
            if (reader.BaseStream.CanRead)
            {
                StringBuilder result = new StringBuilder();



                String str = "";
                String endCode = null; //複数行の応答(「コード-」で始まる)は「コード 」で始まる行で終わる

                //ログインエラー時に無制限ループが起きるので
                do
                {
                    str = reader.ReadLine();
                    result.Append(str + "\r\n");
                    if (endCode == null)
                    {
                        // The first line decides the terminator. "220 Ready" has a space at index
                        // 3, so endCode is "", StartsWith("") is true, and the loop stops after
                        // one line. "211-Features" gives endCode "211 ", so reading continues
                        // until a line starting "211 ".
                        endCode = (str.Length > 3 && str[3] == '-') ? str.Substring(0, 3) + " " : "";
                    }
                } while (!str.StartsWith(endCode));


                // The whole reply is logged on one line with its line breaks removed.
                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_FTP, result.ToString().Replace("\r\n", ""),false);
                return result.ToString();
            }
            else
            {
                return "";
            }


        }



        /// <summary>
        /// Identical to ReceiveData() except that the reply is logged at INFO level instead of FTP
        /// level.
        /// </summary>
        private String ReceiveDataNoFTPLog()
        {
            if (reader.BaseStream.CanRead)
            {
                StringBuilder result = new StringBuilder();
                
                String str = "";
                String endCode = null; //複数行の応答(「コード-」で始まる)は「コード 」で始まる行で終わる

                //ログインエラー時に無制限ループが起きるので
                do
                {
                    str = reader.ReadLine();
                    result.Append(str + "\r\n");
                    if (endCode == null)
                    {
                        endCode = (str.Length > 3 && str[3] == '-') ? str.Substring(0, 3) + " " : "";
                    }
                } while (!str.StartsWith(endCode));


                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_INFO, result.ToString().Replace("\r\n", ""),false);

                return result.ToString();
            }
            else
            {
                return "";
            }


        }


        /// <summary>
        /// Reads the entire data connection as Shift-JIS text. ReadToEnd returns only after the
        /// server closes the connection.
        /// </summary>
        private String ReceiveData(ref Socket socket)
        {
            NetworkStream nts = new NetworkStream(socket);

            StreamReader reader = new StreamReader(nts, Encoding.GetEncoding("Shift-JIS"));

            if (reader.BaseStream.CanRead)
            {

                String str = reader.ReadToEnd();

                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_FTP, str ,false); 
                return str;
            }
            else
            {
                return "";
            }


        }

        /// <summary>
        /// Same as ReceiveData(ref Socket) but logged at INFO level.
        /// </summary>
        private String ReceiveDataNoFTPLog(ref Socket socket)
        {
            NetworkStream nts = new NetworkStream(socket);

            StreamReader reader = new StreamReader(nts, Encoding.GetEncoding("Shift-JIS"));

            if (reader.BaseStream.CanRead)
            {

                String str = reader.ReadToEnd();

                Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_INFO, str , false);
                return str;
            }
            else
            {
                return "";
            }


        }

        /// <summary>
        /// Reads nothing. The returned reader owns no cleanup, so the socket and reader are closed
        /// later through CloseReader.
        /// </summary>
        private StreamReader ReceiveDataReaderNoFTPLog(ref Socket socket)
        {
            NetworkStream nts = new NetworkStream(socket);

            StreamReader reader = new StreamReader(nts, Encoding.GetEncoding("Shift-JIS"));

          
            return reader;
        }


        /// <summary>
        /// Copies the data connection into the local file in chunks of up to 2048 bytes until Read
        /// returns 0, which happens once the server closes the connection. Progress is updated
        /// after each chunk.
        /// </summary>
        private void DownloadReciveData(ref Socket socket , ref FileStream stream , ref FrmTransferProgress f , long size)
        {
            NetworkStream nts = new NetworkStream(socket);

            if (nts.CanRead)
            {
                Byte[] buff = new Byte[2048];
                Int32 len = 0;
                long totalTransfer = 0;
                while ((len = nts.Read(buff, 0, buff.Length)) != 0)
                {
                    totalTransfer += len;
                    stream.Write(buff, 0, len);

                    // Example: with size 4096, the first full chunk gives 2048/4096*100 = 50, and
                    // the second gives 100.
                    f.setProgressIncrement((int)(((double)totalTransfer / size) * 100));
                    f.setTransferVolume("総バイト " + size + " 中 " + totalTransfer.ToString() +" バイト 受信完了");
                }


                stream.Flush();
            }

            // The file stream is closed here whether or not anything was read, so the caller's
            // FileStream cannot be reused. Closing nts does not close the socket, because the
            // stream was created without socket ownership, so the caller's finally block still
            // shuts the socket down.
            stream.Close();
            nts.Close();


        }

        /// <summary>
        /// Same chunked copy as DownloadReciveData, without progress updates.
        /// </summary>
        private void TempDownloadReciveData(ref Socket socket, ref FileStream stream ,long size)
        {

            NetworkStream nts = new NetworkStream(socket);

            if (nts.CanRead)
            {
                Byte[] buff = new Byte[2048];
                Int32 len = 0;
                long totalTransfer = 0;
                while ((len = nts.Read(buff, 0, buff.Length)) != 0)
                {
                    totalTransfer += len;
                    stream.Write(buff, 0, len);
                }


                stream.Flush();
            }

            stream.Close();
            nts.Close();

        }

        /// <summary>
        /// コントロール通信用のチャンネルへの送信
        /// </summary>
        /// <param name="str"></param>
        private void SendData(String str)
        {

            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift-JIS");

            Byte[] data = enc.GetBytes(str + "\r\n");

            // A password is never written to the log. "PASS secret" and "pass secret" both log as
            // "PASS ****" because the check ignores case.
            String logText = str.StartsWith("PASS ", StringComparison.OrdinalIgnoreCase) ? "PASS ****" : str;

            Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_FTP, ">" + logText,false);

            nts.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Same as SendData(String) but logged at INFO level.
        /// </summary>
        private void SendDataNoFTPLog(String str)
        {

            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift-JIS");
            Byte[] data = enc.GetBytes(str + "\r\n");

            String logText = str.StartsWith("PASS ", StringComparison.OrdinalIgnoreCase) ? "PASS ****" : str;

            Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               Logger.LOG_LEVEL_INFO, ">" + logText, false);

            nts.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Upload body. The local file is read in chunks of up to 2048 bytes and written to the
        /// data socket, with progress reported as a percentage of the file length.
        /// </summary>
        private void SendData(ref Socket socket , ref FileStream stream , ref FrmTransferProgress f)
        {

            NetworkStream nts = new NetworkStream(socket);

            Byte[] buff = new Byte[2048];
            Int32 len = 0;
            long totalTransfer = 0;
            // The length is read once before the loop. For an empty file Read returns 0 at once,
            // so the progress lines never run.
            long fileSize = stream.Length;
            while ((len = stream.Read(buff, 0, buff.Length)) != 0)
            {
                totalTransfer += len;
                nts.Write(buff, 0, len);

                f.setProgressIncrement((int)(((double)totalTransfer / fileSize) * 100));
                f.setTransferVolume("総バイト " + fileSize + " 中 " + totalTransfer.ToString() + " バイト 転送完了");
            }



            // Closes the local file. The socket itself is shut down afterwards by
            // ExecUploadCommand's finally block, and that shutdown is what tells the server the
            // file has ended.
            stream.Close();
            nts.Close();


        }


        #endregion


        #region FTP接続とFTPサーバの存在確認系

        /// <summary>
        /// 実際にサーバに接続する
        /// </summary>
        /// <returns></returns>
        private bool _FTPConnection()
        {
            // One connection attempt. It replaces tcp, nts and reader, and succeeds only when the
            // server greeting starts with "220". Socket and other errors are logged and reported
            // as false.
            try
            {
                //やり直す前の接続を閉じる
                if (tcp != null)
                {
                    tcp.Close();
                }

                // InterNetwork limits the client to IPv4.
                tcp = new TcpClient(AddressFamily.InterNetwork);

                //TimeOutを指定する
                tcp.ReceiveTimeout = fInfo.TimeSpan;
                // Both timeouts come from fInfo.TimeSpan in milliseconds. Blocking reads and
                // writes on the control channel fail after that long.
                tcp.SendTimeout = fInfo.TimeSpan;

                // Lingering is disabled, so Close returns without waiting for unsent data.
                tcp.LingerState = new LingerOption(false, 1);

                try
                {
                    Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                 System.Reflection.MethodBase.GetCurrentMethod().Name,
                                 Logger.LOG_LEVEL_FTP, "サーバへ接続しています" ,false);


                    //GetHostNameメソッドで　正規のホスト名を取得して指定することで、必要以上の時間をかけてFTPサーバを見つけようとしなくなる
                    tcp.Connect(this.getHostName(fInfo.HostNameOrIp), fInfo.ServerPort);
                    // From here on every control method uses these new nts and reader objects.
                    nts = tcp.GetStream();
                    reader = new StreamReader(nts, Encoding.GetEncoding("Shift-JIS"));


                    // The greeting is read with ReceiveData, so a multi-line "220-" banner is
                    // consumed fully before the first command.
                    if (this.ReceiveData().StartsWith("220"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (SocketException e)
                { 
                    Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, e,false);
                    return false;
                }

            }
            catch (Exception e)
            {
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                  System.Reflection.MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, e, false);
                return false;


            }

        }

        protected bool FTPConnection()
        {
            // First sends QUIT and drops any current connection. It rejects a null or empty host,
            // then makes up to three attempts. It also sleeps 3 seconds after every failed
            // attempt, including the last, so a full failure takes at least 9 seconds plus any
            // connect timeouts.
            try
            {

                this.releaseFTPConnection();

                if (fInfo.HostNameOrIp != null && !fInfo.HostNameOrIp.Equals(""))
                {
                    for (int i = 0; i < 3; i++)
                    {

                        if (this._FTPConnection())
                        {
                            return true;
                        }

                        Thread.Sleep(3000);

                    }

                    return false;


                }
                else
                {
                    Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                 MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, "ホスト（IPアドレス）が空になっています" ,false);
                    return false;
                }

            }
            catch (Exception e)
            {
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                 MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, e ,false);
                return false;

            }

        }

        /// <summary>
        ///　ユーザがログイン済みかどうか
        /// </summary>
        /// <returns></returns>
        public bool FTPConnected()
        {
            // Sends NOOP only when tcp exists and reports Connected, and returns whether
            // checkCommand accepts the reply. If the check throws, it logs the error and returns
            // the result of the subclass's FtpLogin, so this check can trigger a fresh login.
            try
            {

                if (tcp != null)
                {
                    if (tcp.Connected)
                    {
                        FTPResponse response = this.IsLogin();

                        if (response.checkCommand())
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }


                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                 MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, e , true);

                return this.FtpLogin();



            }

        }

        /// <summary>
        /// Sends NOOP straight to the control stream without logging. It then reads the reply with
        /// the same multi-line rule as ReceiveData.
        /// </summary>
        private FTPResponse IsLogin()
        {
            Encoding enc = Encoding.GetEncoding("Shift-JIS");

            Byte[] data = enc.GetBytes("NOOP\r\n");
            nts.Write(data, 0, data.Length);

            StringBuilder result = new StringBuilder();

            String str = "";
            String endCode = null; //複数行の応答(「コード-」で始まる)は「コード 」で始まる行で終わる

            do
            {
                str = reader.ReadLine();
                result.Append(str + "\r\n");
                if (endCode == null)
                {
                    endCode = (str.Length > 3 && str[3] == '-') ? str.Substring(0, 3) + " " : "";
                }
            } while (!str.StartsWith(endCode));


            FTPResponse response = new FTPResponse();
            response.setResponse(result.ToString());


            return response;
        }


        /// <summary>
        /// Sends QUIT only when a control stream exists. ExecFTPCommand turns errors into a 600
        /// response, so a failed QUIT does not stop the stream and the TCP client from being
        /// closed.
        /// </summary>
        public void releaseFTPConnection()
        {
            if (nts != null)
            {
                this.ExecFTPCommand("QUIT" ,false);
                nts.Dispose();
                nts = null;
            }

            if (tcp != null)
            {
                if (tcp.Connected)
                {
                    tcp.Close();
                    nts = null;
                }
                else
                {
                    nts = null;
                }
            }
        }


        #endregion

        /// <summary>
        /// FTPサーバのあるマシンのFQDNとIPを返す
        /// </summary>
        /// <param name="hostOrIp"></param>
        private String getHostName(String hostOrIp)
        {
            // Resolves fInfo.HostNameOrIp through DNS and returns the entry's host name.
            // Resolution errors are rethrown, so _FTPConnection's catch reports the attempt as
            // failed.
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(fInfo.HostNameOrIp);

                return hostEntry.HostName;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the first address of the DNS entry as text. An entry with no addresses makes the
        /// indexing throw.
        /// </summary>
        private String getIpAddress(String hostOrIp)
        {
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(fInfo.HostNameOrIp);


                return hostEntry.AddressList[0].ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same lookup as getIpAddress, but returns the first address as an IPAddress object.
        /// </summary>
        private IPAddress getIPAdress(String hostOrIp)
        {
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(fInfo.HostNameOrIp);


                return hostEntry.AddressList[0];
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        ///  サーバ側の作業ディレクトリ
        /// </summary>
        public String ServerWorkDirectory
        {
            // Sends PWD directly, so exceptions reach the caller, unlike ExecFTPCommand. Example:
            // the reply 257 "/home/user" is current directory becomes "/home/user" as follows. The
            // code is dropped, the text is trimmed, everything from the last quote onward is cut
            // away, the remaining quote turns into a space, and a final trim removes it. A reply
            // other than 257, or one with no quote past index 0, is returned as the raw text,
            // including its CRLF.
            get 
            {
                SendData("PWD");
                String Result = ReceiveData();
                if (Result.StartsWith("257"))
                {
                    Result = Result.Substring(3);
                    Result = Result.Trim();
                    int pos = Result.LastIndexOf("\"");

                    if (pos > 0)
                    {

                        Result = Result.Substring(0, pos);
                        Result = Result.Replace("\"", " ");
                        Result = Result.Trim();
                        return Result;
                    }
                    else
                    {
                        return Result;
                    }


                }
                else
                {
                    return Result;

                }
            }

            set 
            {
                // CWD to the assigned path. A rejected reply becomes an exception carrying the
                // server message, so callers can catch a failed directory change.
                FTPResponse response = this.ExecFTPCommand("CWD " + value ,false);
                if (!response.checkCommand())
                {
                    throw new Exception(response.Msg);
                }
            
            }

        }

        /// <summary>
        /// FTPコマンドのテスト用 
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public String Command(String str)
        {
            // Sends any command and returns only the reply message. Failures show up as the
            // message part of the 600 reply.
            return ExecFTPCommand(str ,false).Msg;
        }



    }




}
