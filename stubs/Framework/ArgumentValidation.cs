// Stand-in for the maker's Framework library: argument checks.
using System;

namespace Framework.BusinessLogic
{
    public static class ArgumentValidation
    {
        public static void CheckForEmptyString(string value, string name)
        {
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentException(String.Format("Argument '{0}' must not be empty.", name), name);
            }
        }
    }
}
