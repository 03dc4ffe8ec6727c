/*
 * An exception with no members of its own; the protected constructor rebuilds it from serialized
 * data.
 */
using System;
using System.Runtime.Serialization;

namespace ModuleSupport
{
  [Serializable]
  internal class OpenMPWithMultipleAppdomainsException : System.Exception
  {
    protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public OpenMPWithMultipleAppdomainsException()
    {
    }
  }
}
