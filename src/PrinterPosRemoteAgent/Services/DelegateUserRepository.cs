/*
 * Implements Firebase's user repository by storing the user and credential as one JSON string
 * through read and save delegates supplied by the caller. An empty string means no user: deleting
 * saves one, and UserExistsAsync treats it as absent. StringEnumConverter writes enums by name,
 * and the same settings are used for reading.
 */
using Firebase.Auth;
using Firebase.Auth.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PrinterPosRemoteAgent.Model;
using System;
using System.Threading.Tasks;

namespace PrinterPosRemoteAgent.Services
{
    public class DelegateUserRepository : IUserRepository
    {
        private readonly Func<Task<string>> readAction;

        private readonly Func<string, Task> saveAction;

        private readonly JsonSerializerSettings options;

        public DelegateUserRepository(Func<string, Task> saveAction, Func<Task<string>> readAction)
        {
            this.readAction = readAction ?? throw new ArgumentNullException(nameof(readAction));
            this.saveAction = saveAction ?? throw new ArgumentNullException(nameof(saveAction));

            options = new JsonSerializerSettings();
            options.Converters.Add(new StringEnumConverter());          
        }

        public void DeleteUser()
        {
            this.saveAction(string.Empty).Wait();
        }

        public virtual async Task DeleteUserAsync()
        {
            await this.saveAction(string.Empty);
        }

        public (UserInfo, FirebaseCredential) ReadUser()
        {
            // Blocks until the asynchronous read finishes and returns its result.
            return ReadUserAsync().Result;
        }

        public virtual async Task<(UserInfo, FirebaseCredential)> ReadUserAsync()
        {
            var storedUser = JsonConvert.DeserializeObject<UserDal>(await readAction(), options);
            
            return (storedUser.UserInfo, storedUser.Credential);
        }

        /// <summary>
        /// Only the asynchronous members save or check users; the synchronous SaveUser and
        /// UserExists always throw NotSupportedException.
        /// </summary>
        public void SaveUser(User user)
        {
            throw new NotSupportedException();
        }

        public virtual async Task SaveUserAsync(User user)
        {
            var serializedUser = JsonConvert.SerializeObject(new UserDal(user.Info, user.Credential), options);     
            await saveAction(serializedUser);
        }

        /// <summary>
        /// MonitorAgent uses this to store refreshed tokens, and with null for both arguments to
        /// replace the stored user after a failed refresh.
        /// </summary>
        public virtual async Task SaveUserAsync(UserInfo userInfo, FirebaseCredential? credential)
        {
            var serializedUser = JsonConvert.SerializeObject(new UserDal(userInfo, credential), options);
            await saveAction(serializedUser);
        }

        public bool UserExists()
        {
            throw new NotSupportedException();
        }

        public virtual async Task<bool> UserExistsAsync()
        {
            return !string.IsNullOrEmpty(await this.readAction());
        }
    }
}
