/*
 * Declares the contract for user-facing dialogs: messages, confirmations, typed input prompts,
 * file and folder pickers, and mail sending. The file pickers take FileFilter values, and each
 * message and confirmation kind has an overload that adds a MessageIcon.
 */
using System.Collections.Generic;

namespace UIInteractionService.Interfaces
{
  public interface IUIInteractionService
  {
    void ShowMessage(string title, string message);
    void ShowMessage(string title, string message, MessageIcon icon);

    bool ConfirmOperation(string title, string message);
    bool ConfirmOperation(string title, string message, MessageIcon icon);

    /// <summary>
    /// Returns bool? rather than bool, which leaves a third outcome besides yes and no.
    /// </summary>
    bool? ConfirmCancelableOperation(string title, string message);
    bool? ConfirmCancelableOperation(string title, string message, MessageIcon icon);

    bool OkCancelOperation(string title, string message);
    bool OkCancelOperation(string title, string message, MessageIcon icon);

    decimal NumericInput(string title, string message);

    string StringInput(string title, string message);

    string PasswordInput(string title, string message);

    string OpenFile(string initialDirectory = null, params FileFilter[] filters);
    string OpenDirectory();

    /// <summary>
    /// Unlike OpenFile, returns a list of paths so that several files can be chosen at once.
    /// </summary>
    IList<string> OpenFiles(string initialDirectory = null, params FileFilter[] filters);

    string SaveFile(string initialDirectory = null, string fileName = null, params FileFilter[] filters);

    void SendMail(string subject, string body, IEnumerable<string> destinations);
    /// <summary>
    /// Same as the three-argument overload, plus a set of attachment paths.
    /// </summary>
    void SendMail(string subject, string body, IEnumerable<string> destinations, IEnumerable<string> attachments);
  }
}
