namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Encrypts a text and decrypts it back with the app's key.
    /// </summary>
    public interface ICryptRepository
    {
        string Encrypt(string valueToEncrypt, bool useHashing = true);
        string Decrypt(string valueToDecrypt, bool useHashing = true);
    }
}
