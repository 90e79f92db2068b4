// Stand-in for Best HTTP's HTTPFormBase (the plug-in is not available here): fields sent url-encoded.
using System.Collections.Generic;

namespace BestHTTP.Forms
{
    public class HTTPFormBase
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public virtual void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}
