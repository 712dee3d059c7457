/*
 * Forwards encryption and decryption unchanged to the crypt repository. The useHashing flag is
 * passed explicitly, so its default of true here applies whenever a caller of the service omits
 * it, whatever the repository's own default is.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Pass-through to the crypt repository, which holds the key.
    /// </summary>
    public class CryptService : ICryptService
    {
        private readonly ICryptRepository _cryptRepository;

        public CryptService(ICryptRepository cryptRepository)
        {
            this._cryptRepository = cryptRepository;
        }

        public string Encrypt(string valueToEncrypt, bool useHashing = true) => _cryptRepository.Encrypt(valueToEncrypt, useHashing);
        public string Decrypt(string valueToDecrypt, bool useHashing = true) => _cryptRepository.Decrypt(valueToDecrypt, useHashing);
    }
}
