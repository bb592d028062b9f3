/*
 * Turns strings into Base64 Triple DES ciphertext and back, using a key string fixed inside each
 * method. Encrypt and Decrypt derive the key the same way: with useHashing the key text's UTF-8
 * bytes are MD5-hashed into 16 bytes, otherwise the raw UTF-8 bytes are used. Text goes UTF-8,
 * then Triple DES (ECB, PKCS7), then Base64, and Decrypt runs those steps in reverse. TVTEncrypt
 * and TVTDecrypt always hash the key, and they return the empty string and one literal word
 * unchanged.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;

namespace everyWhereDatabase
{
    public class CryptorEngine
    {
        // Encrypt a string using dual encryption method. Return a encrypted cipher Text
        [Obfuscation(Exclude = false)]
        [Obfuscation(Exclude = false, Feature = "encrypt symbol names")]
        [Obfuscation(Feature = "virtualization", Exclude = false)]
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            // This string must match the one in Decrypt exactly, or nothing encrypted here can be
            // read back.
            String key = "<ENCRYPTION_KEY>";
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                // MD5 always yields 16 bytes, a length TripleDES accepts as a key.
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            // Without hashing, the key text's UTF-8 length must be 16 or 24 bytes, or this setter
            // throws CryptographicException.
            tdes.Key = keyArray;
            // No IV travels with the output: ECB encrypts each 8-byte block on its own, so Decrypt
            // needs only the same key and settings.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateEncryptor();
            // PKCS7 pads up to the next multiple of 8 bytes, so 5 input bytes become 8 and 8
            // become 16; 8 cipher bytes turn into 12 Base64 characters.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        // DeCrypt a string using dual encryption method. Return a DeCrypted clear string
        [Obfuscation(Exclude = false)]
        [Obfuscation(Exclude = false, Feature = "encrypt symbol names")]
        [Obfuscation(Feature = "virtualization", Exclude = false)]
        public static string Decrypt(string cipherString, bool useHashing)
        {
          
            String key = "<ENCRYPTION_KEY>";
            byte[] keyArray;
            // Input that is not valid Base64 throws FormatException here, before any decryption.
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);
            if (useHashing)
            {
                //if hashing was used get the hash code with regards to your key
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                //release any resource held by the MD5CryptoServiceProvider
                hashmd5.Clear();
            }
            else
            {
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateDecryptor();
            // A different key or a mismatched useHashing flag usually fails the padding check and
            // throws CryptographicException.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0,
            toEncryptArray.Length);
            //Release resources held by TripleDes Encryptor                
            tdes.Clear();
            //return the Clear decrypted TEXT
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        // Nothing but dual encrypt the test
        public static string TVTEncrypt(string toEncrypt)
        {
            // The empty string and this literal pass through unchanged, and TVTDecrypt makes the
            // same exception, so the pair round-trips. A null input passes this check and then
            // fails inside Encrypt.
            if (toEncrypt=="" || toEncrypt=="melusine")
            {
                return toEncrypt;
            }
            string cyText =Encrypt(toEncrypt, true);
            return cyText.Trim();
        }
        public static string TVTDecrypt(string cipherString)
        {
            if ((cipherString == "") || (cipherString == "melusine"))
            {
                return cipherString;
            }


            // Hashing is always on here, matching TVTEncrypt; text made with Encrypt(x, false)
            // will not decrypt through this path.
            return Decrypt(cipherString, true);
        }
    }
}
