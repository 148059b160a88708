/*
 * Encrypts and decrypts strings with AES under one fixed key and IV, each rebuilt from a GUID's
 * bytes on every access, so text from Encrypt can be read back by Decrypt in any process. It also
 * holds two fixed key strings and a private helper that joins the machine's processor IDs read
 * through WMI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
  /// <summary>
  /// 加密解密函数
  /// 所有加密解密都采用AES算法
  /// </summary>
  public static class EnDecryption
  {
    //AES的Key和IV由Guid转换
    private static byte[] AesKey
    {
      // Guid.ToByteArray returns 16 bytes, so the key is 128 bits; the bytes follow ToByteArray
      // order, in which the first three groups are reversed against the text form.
      get
      {
        return Guid.Parse("00000000-0000-0000-0000-000000000000").ToByteArray();
      }
    }
    /// <summary>
    /// Also 16 bytes, which matches the 128-bit AES block size that an IV must have.
    /// </summary>
    private static byte[] AesIV
    {
      get
      {
        return Guid.Parse("00000000-0000-0000-0000-000000000001").ToByteArray();
      }
    }

    private static string ECDPublicKey_X
    {
      get
      {
        //纯SM2加密的公钥
        return "ARPDL6H8dUlmYinJhz74MBRjyzAdHA5UTK4aqPn2MaufqXP4CVXdrhWWRSK3OqDatv8D47HawG7RlPsyDj0K7/98";
      }
    }
    private static string ECDPublicKey_Y
    {
      get
      {
        //纯SM2加密的公钥
        return "AA5Ji6kITRqpGkPHi1kUx33DJssFJV2w6cV8I5WnD6sSx9qq4AWhoHgMGmfkYEbi+sTUfIjZzp07bPdKYT10HOFm";
      }
    }

    /// <summary>
    ///  AES加密
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string Encrypt(string value)
    {
      // A new Aes instance is created per call and disposed afterwards; the string Encrypt call
      // runs with this Key and IV, so Decrypt must set the same pair to read its output.
      using (Aes aesAlgorithm = Aes.Create())
      {
        aesAlgorithm.Key = AesKey;
        aesAlgorithm.IV = AesIV;
        return aesAlgorithm.Encrypt(value);
      }
    }
    public static string Decrypt(string value)
    {
      using (Aes aesAlgorithm = Aes.Create())
      {
        aesAlgorithm.Key = AesKey;
        aesAlgorithm.IV = AesIV;
        try
        {
          return aesAlgorithm.Decrypt(value);
        }
        catch
        {
          throw;
        }
      }
    }

    #region 本机信息
    /// <summary>
    /// 获取本机CPU编号
    /// </summary>
    /// <returns></returns>
    private static string GetLocalCpuId()
    {
      List<string> cpuInfos = new List<string>();
      //WMI：W应用程序 M管理性 I仪器
      using (ManagementClass managementClass = new ManagementClass("Win32_Processor"))
      {
        var instancesCpu = managementClass?.GetInstances();
        if (instancesCpu != null)
        {
          foreach (ManagementObject managementObject in instancesCpu)
          {
            var cpuId = managementObject.Properties["ProcessorId"]?.Value?.ToString();
            if (!string.IsNullOrWhiteSpace(cpuId))
              cpuInfos.Add(cpuId);
          }
        }
      }
      if (cpuInfos.Count == 0)
        throw new ArgumentException("list");
      // Duplicate IDs collapse, and sorting makes the result independent of WMI enumeration order,
      // e.g. two processors reporting B and A give "A|B".
      string result = string.Join("|", cpuInfos.Distinct().OrderBy(c => c).ToList());
      return result;
    }
    #endregion

  }
}
