/*
 * Icons for the service's message and confirmation overloads; None is the default.
 */
namespace UIInteractionService.Interfaces
{
  public enum MessageIcon
  {
    None,
    Error,
    Question,
    Warning,
    Information
  }
}
