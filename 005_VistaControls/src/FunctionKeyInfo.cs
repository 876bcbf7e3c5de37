/*
 * Wraps a function key as an InfoBase entry holding its name and ID.
 */
using System;
using Vista.SystemManager;


namespace Vista.Controls
{
    [Serializable]
    public class FunctionKeyInfo : InfoBase
    {
        public FunctionKeyInfo(FunctionKey key) : base(key.Name, key.ID)
        {
        }
    }
}
