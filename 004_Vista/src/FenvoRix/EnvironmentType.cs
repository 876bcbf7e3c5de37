/*
 * Environment kinds; Unknown is value 2 rather than the last member.
 */
namespace FenvoRix
{
   public enum EnvironmentType
   {
      Cricket,
      Spyder,
      Unknown,
      CricketURS,
      Simulator,
      Advanced
   }
}
