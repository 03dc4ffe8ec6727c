/*
 * Three explicitly numbered modes for formatting displayed distance values.
 */
namespace Rhino.UI
{
  public enum DistanceDisplayMode
  {
    Decimal = 0,
    Fractional = 1,
    FeetInches = 2
  }
}
