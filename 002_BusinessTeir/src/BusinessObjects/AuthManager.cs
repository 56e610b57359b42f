/*
 * Checks a user id and password against the stored user record and returns that user, or null on
 * any failure. Depot and driver logins also require one named role, checked only after the
 * password matches. ResetAuthToken writes a new GUID string as the user's token, and
 * GetByAuthToken finds the user by such a token.
 */
using System;
using System.Linq;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class AuthManager : RootManager
    {
        public AuthManager() { }

       /// <summary>
       /// Null covers both an unknown id and a wrong password, so the caller cannot tell which one
       /// failed; string Equals compares exactly and is case-sensitive.
       /// </summary>
       public Igxxusere GetAuthToken(string userId, string password)
        {
            var user = GetIgxxusereRepository().Get(userId);
            if (user == null || !user.PassCode.Equals(password))
           {
                return null;
            }

            return user;
        }

        public Igxxusere GetDepotLoginAuthToken(string userId, string password)
        {
            var user = GetIgxxusereRepository().Get(userId);

            if (user == null || !user.PassCode.Equals(password))
           {
                return null;
            }
           // A user with the right password but no ROLE_STOREPERSON entry among the roles for the
           // id still gets null.
           var userAccessRole=GetIgxxusereRepository().GetRoles(userId).FirstOrDefault(x => x.RoleName.Equals("ROLE_STOREPERSON"));
           if (userAccessRole == null)
               return null;
            
            return user;
        }
        public Igxxusere GetDriverLoginAuthToken(string userId, string password)
        {
            var user = GetIgxxusereRepository().Get(userId);

            if (user == null || !user.PassCode.Equals(password))
           {
                return null;
            }
            // Same as the depot login, except that the required role is ROLE_MOBILE_USER.
            var userAccessRole=GetIgxxusereRepository().GetRoles(userId).FirstOrDefault(x => x.RoleName.Equals("ROLE_MOBILE_USER"));
           if (userAccessRole == null)
               return null;
            
            return user;
        }

        public Igxxusere GetByAuthToken(string authToken)
        {
            return GetIgxxusereRepository().GetByAuthToken(authToken);
        }

        public string ResetAuthToken(string user_id)
        {
            // A new GUID for each call, 36 characters in its default format, is saved through
            // UpdateAuthToken and returned so the caller can pass it on.
            string authToken = Guid.NewGuid().ToString();
            GetIgxxusereRepository().UpdateAuthToken(user_id, authToken);
            return authToken;
        }

   }

}
