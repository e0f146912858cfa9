/*
 * Encrypts a string to Base64 text and back using RijndaelManaged with its default settings: a
 * 256-bit key, a 128-bit block, CBC mode and PKCS7 padding. Both directions derive the key and IV
 * afresh with PBKDF2 (Rfc2898DeriveBytes, 1000 iterations) from the same fixed password and salt.
 * Because that derivation is repeatable, text from EncryptString decrypts with DecryptString.
 * Plaintext is handled as UTF-8 on both sides.
 */
#region Using Directives

using System;
using System.Text;
using System.Security;
using System.Security.Cryptography;

#endregion


namespace AllaDex.Soft.Development.dream_tools.Dream.SecurityCrypto
{
    /// <summary>
    /// パスワード暗号化復号化用クラス
    /// </summary>
    public class PasswordEndecode
    {

        #region 定数
        //共通鍵生成に必要なパスワード
        private static string insidePasswordKey = @"<INSIDE_PASSWORD_KEY>";
        //ソルト
        private static string strSalt = @"<DREAM_TOOLS_SALT>";
        #endregion

        /// <summary>
        /// 文字列の暗号化を行う
        /// </summary>
        /// <param name="sourceString">該当するパスワード</param>
        /// <returns>該当するパスワードを暗号したBase64エンコードした文字列</returns> 
        public static string EncryptString(string sourceString)
        {
            RijndaelManaged rijndael = new RijndaelManaged();

            //パスワードから共有鍵を作成
            byte[] key, iv;
            // Key and IV come from one derivation stream: the first keySize/8 = 32 bytes become
            // the key and the next blockSize/8 = 16 bytes become the IV, so the order of the two
            // GetBytes calls fixes both values.
            GenerateKeyFromPassword(insidePasswordKey, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;


            //文字列をバイト型配列に変換する
            byte[] strBytes = Encoding.UTF8.GetBytes(sourceString);

            //暗号化処理
            ICryptoTransform encryptor = rijndael.CreateEncryptor();
            // Padding is added here; for example, 5 UTF-8 bytes encrypt to one 16-byte block, 16
            // bytes encrypt to 32, and an empty string still yields 16.
            byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            encryptor.Dispose();

            //バイト型配列からBase64エンコードされた文字列を作成して返す
            return Convert.ToBase64String(encBytes);

        }

        /// <summary>
        /// 文字列の復号化を行う
        /// </summary>
        /// <param name="sourceString">暗号化された文字列</param>
        /// <returns>復号化された文字列</returns>
        public static string DecryptString(string sourceString)
        {
            RijndaelManaged rijndael = new RijndaelManaged();

            //パスワードから共有鍵を作成
            byte[] key, iv;
            // Must derive exactly as EncryptString does; changing the password, salt, iteration
            // count or sizes leaves earlier ciphertext unreadable.
            GenerateKeyFromPassword(insidePasswordKey, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            //Base64でエンコードされた文字列をバイト型配列に戻す
            byte[] encBytes = Convert.FromBase64String(sourceString);

            //復号化処理
            ICryptoTransform decryptor = rijndael.CreateDecryptor();
            // Input that is not valid Base64 fails earlier with FormatException; a wrong key or
            // damaged data usually fails here on the padding check with CryptographicException.
            byte[] strBytes = decryptor.TransformFinalBlock(encBytes, 0, encBytes.Length);
            decryptor.Dispose();

            //バイト型配列から文字列に戻して返す
            return Encoding.UTF8.GetString(strBytes);
        }

        /// <summary>
        /// パスワードから共有鍵と初期化ベクタを生成する
        /// </summary>
        /// <param name="password">基になるパスワード</param>
        /// <param name="keySize">共有鍵のサイズ(ビット)</param>
        /// <param name="key">作成される共有鍵</param>
        /// <param name="blockSize">初期化ベクタのサイズ(ビット)</param>
        /// <param name="iv">作成される初期化ベクタ</param>
        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            //ソルトを作る
            byte[] salt = Encoding.UTF8.GetBytes(strSalt);

            //Rfc2898DeriveBytesオブジェクトを作る
            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
            //十分にハッシュを補強する
            deriveBytes.IterationCount = 1000;

            //共有鍵を作る
            key = deriveBytes.GetBytes(keySize / 8);
            //初期化ベクタを作る
            iv = deriveBytes.GetBytes(blockSize / 8);
        }
    }
}
