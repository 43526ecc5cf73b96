using System;

namespace alleNor.CommonBL.Exceptions
{
    public class DuplicateKeyException : Exception
    {
        public DuplicateKeyException(string key) : base("Duplicate key: " + key)
        {
        }
    }
}
