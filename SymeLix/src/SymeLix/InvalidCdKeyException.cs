/*
 * An exception with no members of its own and no custom message.
 */
using System;

namespace SymeLix
{
  public class InvalidCdKeyException : System.Exception
  {
    public InvalidCdKeyException()
    {
    }
  }
}
