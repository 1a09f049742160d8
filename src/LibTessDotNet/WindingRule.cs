/*
 * Five winding rules, valued 0 to 4 in declaration order.
 */
namespace LibTessDotNet {
  public enum WindingRule {
    EvenOdd,
    NonZero,
    Positive,
    Negative,
    AbsGeqTwo
  }
}
