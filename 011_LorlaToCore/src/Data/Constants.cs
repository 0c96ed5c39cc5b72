/*
 * Two integer length limits: 32 for names and 256 for descriptions.
 */
namespace LorlaTo.Core.Data
{
  public static class Constants
  {
    public const int NAME_MAX_LENGTH = 32;

    public const int DESCRIPTION_MAX_LENGTH = 256;
  }
}
