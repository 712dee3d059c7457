namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Encrypts a text and decrypts it back.
    /// </summary>
    public interface ICryptService
    {
        string Encrypt(string valueToEncrypt, bool useHashing = true);
        string Decrypt(string valueToDecrypt, bool useHashing = true);
    }
}
