/*
 * Wraps the user repository for contact lookup, sign-in, sign-out, silent token renewal and the
 * subscription check, mapping repository results to business models with AutoMapper. Login and
 * silent token calls take an MSAL IAccount and map the repository result to LoginResult, while
 * Logout is synchronous and returns nothing. No state is kept beyond the repository.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using Microsoft.Identity.Client;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    public class UserService : IUserService
    {
        private readonly IUserRepository _userRepository;

        public UserService(IUserRepository userRepository)
        {
            this._userRepository = userRepository;
        }

        public async Task<Contact> GetContactByUsername(string username, string accessToken)
        {
            var data = await _userRepository.SearchContactsByUsernameAsync(username, accessToken);

            if (data == null)
            {
                return null;
            }

            // A username must resolve to at most one contact: a null result returns null, more
            // than one throws, and an empty result hands FirstOrDefault's default to the mapper.
            if (data.Count() > 1)
            {
                throw new Exception("Invalid data. More than one contacts returned for one username");
            }

            var retData = Mapper.Map<Contact>(data.FirstOrDefault());

            return retData;
        }

        public async Task<LoginResult> LoginAsync(object uiParent, IAccount account = null)
        {
            // account defaults to null and is forwarded as given; uiParent is passed on untyped
            // for the repository to use.
            var data = await _userRepository.LoginAsync(uiParent, account);

            var retData = Mapper.Map<LoginResult>(data);

            return retData;
        }

        public void Logout(IAccount account)
        {
            _userRepository.Logout(account);
        }

        public async Task<LoginResult> AcquireTokenSilentlyAsync(IAccount account)
        {
            var data = await _userRepository.AcquireTokenSilentlyAsync(account);

            var retData = Mapper.Map<LoginResult>(data);

            return retData;
        }

        public async Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken)
        {
            return await _userRepository.UserHasAppSubscriptionAsync(contactId, accessToken);
        }
    }
}
