/*
 * Maps a numeric FTP reply code to a fixed descriptive string. StatusCodeCorreMsg is a stateless
 * lookup: a switch over the listed three-digit codes returns one constant string per code. Each
 * string is the standard English reply phrase, a tab character, then a Japanese explanation. Any
 * code not in the table yields an empty string rather than null.
 */
namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// ステータスコードに対応する文字列を返す
    /// </summary>
    public class FTPStatusCodeCorreList
    {
        /// <summary>
        /// ステータスコードによって対応する文字列を返す
        /// </summary>
        /// <param name="status">ステータスコード</param>
        /// <returns>対応する文字列</returns>
        public string StatusCodeCorreMsg(int status)
        {
            // The method reads no fields, so the result depends only on status and one instance
            // can serve any number of calls.
            switch (status)
            {
                // 1xx codes are preliminary replies: the server sends another reply before the
                // command completes.
                case 110:
                    return "Restart marker reply. \tRESTコマンドのためのマーカー返答である";
                case 120:
                    return "Service ready in nnn minutes. \tサービスは停止しているが、nnn分後に準備できる";
                case 125:
                    return "Data connection already open; transfer starting. \tデータコネクションはすでに確立されている。このコネクションで転送を開始する";
                case 150:
                    return "File status okay; about to open data connection. \tファイルステータスは正常である。データコネクションを確立する";
                // 2xx codes report that a command completed successfully.
                case 200:
                    return "Command okay. \tコマンドは正常に受け入れられた";
                case 202:
                    return "Command not implemented, superfluous at this site. \tコマンドは実装されていない。SITEコマンドでOSコマンドが適切でない場合など";
                case 211:
                    return "System status, or system help reply. \tSTATコマンドに対するレスポンス";
                case 212:
                    return "Directory status. \tSTATコマンドによるディレクトリ情報を示す";
                case 213:
                    return "File status. \tSTATコマンドによるファイル情報を示す";
                case 214:
                    return "Help message. \tHELPコマンドに対するレスポンス";
                case 215:
                    return "NAME system type. \tSYSTコマンドに対するレスポンス";
                case 220:
                    return "Service ready for new user. \t新規ユーザー向けに準備が整った。ログイン時に表示される場合を想定している";
                case 221:
                    return "Service closing control connection. \tコントロールコネクションを切断する。QUITコマンド時のレスポンス";
                case 225:
                    return "Data connection open; no transfer in progress. \tデータコネクションを確立した。データの転送は行われていない";
                case 226:
                    return "Closing data connection. \t要求されたリクエストは成功した。データコネクションをクローズする";
                // The returned text keeps the h1..p2 placeholders literally; it does not carry the
                // address or port from an actual PASV reply.
                case 227:
                    return "Entering Passive Mode (h1, h2, h3, h4, p1, p2). \tPASVコマンドへのレスポンス。h1～h4はIPアドレス、p1～p2はポート番号を示す";
                case 230:
                    return "User logged in, proceed. \tユーザーログインの成功";
                case 250:
                    return "Requested file action okay, completed. \t要求されたコマンドによる操作は正常終了した";
                case 257:
                    return "\"PATHNAME\" created. \tファイルやディレクトリを作成したというのがRFCでの意味だが、MKDコマンドの結果以外にも、実際にはPWDコマンドの結果にも用いられる";
                // 3xx codes mean the command was accepted but the server needs a further command
                // before it finishes, for example a password after 331.
                case 331:
                    return "User name okay, need password. \tパスワードの入力を求める";
                case 332:
                    return "Need account for login. \tACCTコマンドで課金情報を指定する必要がある";
                case 350:
                    return "Requested file action pending further information \t他の何らかの情報を求めている";
                // 4xx codes are transient failures: the same command may succeed if it is sent
                // again later.
                case 421:
                    return "Service not available, closing control connection. \tサービスを提供できない。コントロールコネクションを終了する。サーバのシャットダウン時など";
                case 425:
                    return "Can't open data connection. \tデータコネクションをオープンできない";
                case 426:
                    return "Connection closed; transfer aborted. \t何らかの原因により、コネクションをクローズし、データ転送も中止した";
                case 450:
                    return "Requested file action not taken. \t要求されたリクエストはアクセス権限やファイルシステムの理由で実行できない";
                case 451:
                    return "Requested action aborted. Local error in processing. \tローカルエラーのため処理を中止した";
                case 452:
                    return "Requested action not taken. \tディスク容量の問題で実行できない";
                // 5xx codes are permanent failures for the command as sent.
                case 500:
                    return "Syntax error, command unrecognized. \tコマンドの文法エラー";
                case 501:
                    return "Syntax error in parameters or arguments. \t引数やパラメータの文法エラー";
                case 502:
                    return "Command not implemented. \tコマンドは未実装である";
                case 503:
                    return "Bad sequence of commands. \tコマンドを用いる順番が間違っている";
                case 504:
                    return "Command not implemented for that parameter. \t引数やパラメータが未実装";
                case 530:
                    return "Not logged in. \tユーザーはログインできなかった";
                case 532:
                    return "Need account for storing files. \tファイル送信には、ACCTコマンドで課金情報を確認しなくてはならない";
                // 550 and 450 share the same Japanese explanation, as do 552 and 452, so only the
                // English phrase and the code class tell them apart.
                case 550:
                    return "Requested action not taken. \t要求されたリクエストはアクセス権限やファイルシステムの理由で実行できない";
                case 551:
                    return "Requested action aborted. Page type unknown. \tページ構造のタイプの問題で実行できない";
                case 552:
                    return "Requested file action aborted. \tディスク容量の問題で実行できない";
                case 553:
                    return "Requested action not taken. \tファイル名が間違っているため実行できない";
                // Any code not listed, for example 0, 100 or 999, ends here; the result is an
                // empty string, not null, so callers can call string methods on it without a null
                // check.
                default:
                    return "";
            }
        }
    }
}
