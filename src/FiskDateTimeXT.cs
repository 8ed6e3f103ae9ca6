/*
 * Formats a DateTime as dd.MM.yyyy, then a literal T, then 24-hour HH:mm:ss.
 */
using System;

namespace Fiskal
{
    static class FiskDateTimeXT
    {        
        public static string GetFiskDateTime(this DateTime dt)
        {            
            return dt.ToString("dd.MM.yyyy'T'HH:mm:ss");
        }        
    }
}
