/*
 * Accepts a login only when exactly one user has the given name and that user's stored password
 * matches exactly. SingleOrDefault throws when two users share a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Trend.Models;

namespace Trend.Controllers
{
    class LoginController
    {
        private DataContext _Context;

        public LoginController()
        {
            this._Context = new DataContext();
        }

        public bool Login(string Username, string Password)
        {
            User user = _Context.Users.SingleOrDefault(c => c.Name.Equals(Username));
            if (user != null && user.Password.Equals(Password)) return true;
            else return false;
        }

        public List<User> GetUsers()
        {
            return _Context.Users.ToList();
        }
    }
}
