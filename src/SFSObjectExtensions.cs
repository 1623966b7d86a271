/*
 * Adds ReadFrom to ISFSObject, forwarding to Util.ReadFrom for any Thrift struct with a
 * parameterless constructor.
 */
using Sfs2X.Entities.Data;
using Thrift.Protocol;

namespace Extensions
{
    public static class SFSObjectExtensions
    {
        public static T ReadFrom<T>(this ISFSObject obj) where T : TBase, new()
        {
            return Util.ReadFrom<T>(obj);
        }
    }
}
