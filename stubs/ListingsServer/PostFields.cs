// Stand-in for the listings server that the program talks to: parsing of the client's post bodies.
using System;

namespace ListingsServer
{
    /// <summary>A request the server cannot answer; sent back as the failure header.</summary>
    public class RequestException : Exception
    {
        public RequestException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The fields of a post body "product,OEM^phone,field,field,...": Phone is the text between
    /// '^' and the next comma, Fields[0] the first field after it. Nothing is URL-decoded.
    /// </summary>
    public class PostFields
    {
        public string Phone;
        public string[] Fields;

        public PostFields(string body)
        {
            int caret = body.IndexOf('^');
            if (caret < 0)
                throw new RequestException("Malformed request");
            int comma = body.IndexOf(',', caret + 1);
            Phone = (comma < 0 ? body.Substring(caret + 1) : body.Substring(caret + 1, comma - caret - 1)).Trim();
            if (Phone.Length == 0)
                throw new RequestException("Missing phone number");
            Fields = comma < 0 ? new string[0] : body.Substring(comma + 1).Split(',');
        }

        public string Get(int i)
        {
            if (i >= Fields.Length)
                throw new RequestException("Missing field " + (i + 1));
            return Fields[i];
        }

        public int Int(int i, string name)
        {
            int v;
            if (!int.TryParse(Get(i).Trim(), out v))
                throw new RequestException("Bad " + name + ": '" + Fields[i] + "'");
            return v;
        }

        /// <summary>A number that must be one of the allowed values.</summary>
        public int Choice(int i, string name, params int[] allowed)
        {
            int v = Int(i, name);
            if (Array.IndexOf(allowed, v) < 0)
                throw new RequestException("Bad " + name + ": " + v);
            return v;
        }

        /// <summary>A time in ms since 1970-01-01 local time, in the range program IDs can encode.</summary>
        public long Time(int i)
        {
            long v;
            if (!long.TryParse(Get(i).Trim(), out v) || v < 0 || v >= 200000L * Catalog.DayMs)
                throw new RequestException("Bad time: '" + Fields[i] + "'");
            return v;
        }

        /// <summary>Fields i.. joined back with commas, for free text that may contain commas.</summary>
        public string Tail(int i)
        {
            Get(i);
            return string.Join(",", Fields, i, Fields.Length - i);
        }
    }
}
