/*
 * Turns an FTP reply line into a numeric status code and its message text, and judges whether the
 * reply means success. Two independent code and message pairs are kept: setResponse fills the pair
 * read by checkCommand, and setSocketSendDataResponse fills the pair read by checkAfterCommand.
 * Both checks go by the first digit of the code. A digit of 1 to 3 counts as success, 4 or 5 as
 * failure, and a code of 0 or one that did not parse as failure. Any other leading digit returns
 * false or throws, depending on IsAlertException.
 */
using System;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    public class FTPResponse
    {
        /// <summary>
        /// ステータスコード
        /// </summary>
        private int statusCode;
        /// <summary>
        /// ステータスコードに伴うメッセージ
        /// </summary>
        private string msg;

        /// <summary>
        /// ソケット送信後FTPレスポンスコード
        /// </summary>
        private int afterSocketSendDataStatusCode;
        /// <summary>
        /// FTPレスポンスコードに伴うメッセージ
        /// </summary>
        private string afterSocketSendDataMsg;

        /// <summary>
        /// ソケット受信時文字列
        /// </summary>
        private string receivSocketDataMsg;

        /// <summary>
        /// 実行コマンド
        /// </summary>
        private string command;

        /// <summary>
        /// FTPコマンド発行の正常判定
        /// </summary>
        private bool isAlertException;

        #region プロパティ
        public int StatusCode
        {
            get
            {
                return statusCode;
            }
        }

        public string Msg
        {
            get
            {
                return msg;
            }
        }

        public int AfterSocketSendDataStatusCode
        {
            get
            {
                return afterSocketSendDataStatusCode;
            }
        }

        public string AfterSocketSendDataMsg
        {
            get
            {
                return afterSocketSendDataMsg;
            }
        }

        public string ReceivSocketDataMsg
        {
            get
            {
                return receivSocketDataMsg;
            }
            set
            {
                receivSocketDataMsg = value;
            }
        }

        public string Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
            }
        }
        #endregion

        /// <summary>
        /// ステータスコードとメッセージをセットする
        /// </summary>
        /// <param name="str">ステータスコードを含む文字列</param>
        public void setResponse(string str)
        {
            // The reply must start with a three-character code and contain CRLF; for example, "226
            // Transfer complete\r\n" gives code 226 and message "Transfer complete". A string
            // shorter than three characters, or one without CRLF after the code, throws
            // ArgumentOutOfRangeException.
            string code = str.Substring(0, 3);
            int status = 0;
            if (Int32.TryParse(code.Trim(), out status))
            {
                statusCode = status;
            }
            else
            {
                // A code that does not parse is stored as 0, which checkCommand reports as
                // failure.
                statusCode = 0;
            }
            // The message starts after the code and its separator character and stops at the first
            // CRLF, so a multi-line reply such as "230-Welcome\r\n..." keeps only "Welcome".
            msg = str.Substring(4, str.IndexOf("\r\n") - 4);
        }

        /// <summary>
        /// ソケット送信後ステータスコードとメッセージをセットする
        /// </summary>
        /// <param name="str">ステータスコードを含む文字列</param>
        public void setSocketSendDataResponse(string str)
        {
            string code = str.Substring(0, 3);
            int status = 0;
            if (Int32.TryParse(code.Trim(), out status))
            {
                afterSocketSendDataStatusCode = status;
            }
            else
            {
                afterSocketSendDataStatusCode = 0;
            }
            // Same parsing as setResponse, but into the after-send pair, which checkAfterCommand
            // reads.
            afterSocketSendDataMsg = str.Substring(4, str.IndexOf("\r\n") - 4);
        }

        public bool checkCommand()
        {
            if (statusCode == 0)
            {
                return false;
            }

            //先頭の文字がステータスコードの1種類目
            int level = statusCode / 100;
            if ((level >= 1) && (level <= 3))
            {
                return true;
            }
            else if ((level >= 4) && (level <= 5))
            {
                return false;
            }
            else
            {
                //処理上不正なコマンドを指定した場合
                if (isAlertException == true)
                {
                    throw new Exception();
                }

                return false;
            }
        }

        public bool checkAfterCommand()
        {
            if (afterSocketSendDataStatusCode == 0)
            {
                return false;
            }
            //先頭の文字がステータスコードの1種類目
            int level = afterSocketSendDataStatusCode / 100;
            if ((level >= 1) && (level <= 3))
            {
                return true;
            }
            else if ((level >= 4) && (level <= 5))
            {
                return false;
            }
            else
            {
                //処理上不正なコマンドを指定した場合
                if (isAlertException == true)
                {
                    throw new Exception();
                }

                return false;
            }
        }

        public bool IsAlertException
        {
            get
            {
                return isAlertException;
            }
            set
            {
                isAlertException = value;
            }
        }
    }
}
