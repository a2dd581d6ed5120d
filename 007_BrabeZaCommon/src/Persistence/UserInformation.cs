/*
 * Keeps a per-machine user id. The injected storage is switched to the local-machine hive, and
 * with that storage's default naming the id is stored as a GUID string under the value name
 * UserId_String.
 */
using System;
using BrabeZa.Common.Management;

namespace BrabeZa.Common.Persistence
{
    public class UserInformation : IUserInformation
    {
        private const string _regValueName = "UserId";

        private readonly IUserRegistryStorage _registryStorage;

        public UserInformation(IUserRegistryStorage registryStorage)
        {
            _registryStorage = registryStorage.FromLocalMachine();
        }

        public string GetUserId() => _registryStorage.Load<string>(_regValueName);

        public void CreateUserIdIfEmpty()
        {
            var userId = GetUserId();
            // An id is generated only when none is stored, so later calls find it and leave it
            // unchanged.
            if (string.IsNullOrEmpty(userId))
            {
                userId = Guid.NewGuid().ToString();
                _registryStorage.Save(_regValueName, userId);
            }
        }
    }
}
