/*
 * Sends a support email over SMTP with SSL on port 587. The email holds the player's name and ids,
 * device identifiers, the typed email and message, and LogController.LogBufffer. SendMessage first
 * runs CheckValid, which shows a localized warning and stops the send when the email fails the
 * pattern, and stops it silently when the message is blank. After a send, both inputs are cleared,
 * Interface.SupportWindowState is called and a confirmation message is shown.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SupportWindow : MonoBehaviour
{
    private const string mailAdress = "reports@mailer.example";
    private const string mailAdressTo = "support@studio.example";
    private const string pass = "";

    public InputField emailInput;
    public InputField input;

    public void SendMessage()
    {
        MailMessage message = new MailMessage();

        if (!CheckValid())
            return;

        message.From = new MailAddress(mailAdress);
        message.To.Add(mailAdressTo);
        // The subject ends with the typed email when PlayerID is 0 and with the player id
        // otherwise, for example "<language> - <name> - ID: 42".
        message.Subject = ((LangNumbers)MainController.CurrentLanguage).ToString() + " - " + Player.Instance.Name + " - " + (Player.Instance.PlayerID == 0 ? "Email: " + emailInput.text : "ID: " + Player.Instance.PlayerID);
        message.Body = string.Format("User name: {0}\nuser_id: {1}\nandroid_id: {2}\nhwid: {3}\nwindows_id: {4}\nvk_id: {5}\nemail: {6}\n\n{7}\n\n{8}", Player.Instance.Name,Player.Instance.PlayerID,Player.Instance.MyData.android_id,Player.Instance.MyData.hwid,Player.Instance.MyData.win_id,Player.Instance.MyData.vk_id,emailInput.text,input.text,LogController.LogBufffer);
        SmtpClient smtp = new SmtpClient();
        smtp.Host = "smtp.gmail.com";
        smtp.Port = 587;
        smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
        smtp.Credentials = new NetworkCredential(mailAdress, Pass(pass, false));
        smtp.EnableSsl = true;

        // Send is synchronous and blocks until it finishes. If it throws, the input clearing and
        // the confirmation below are skipped.
        smtp.Send(message);
        emailInput.text = input.text = string.Empty;
        Interface.Instance.SupportWindowState();
        Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText("Support_Sended"));
    }

    private bool CheckValid()
    {
        bool isEmailValid = Regex.IsMatch(emailInput.text, "\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", RegexOptions.IgnoreCase);
        // Both branches fail on an invalid email; PlayerID 0 only changes which warning text is
        // shown.
        if (Player.Instance.PlayerID == 0 && !isEmailValid)
        {
            return ShowSupportWarning("Support_ID_Not_Valid");
        }
        else if (!isEmailValid)
        {
            return ShowSupportWarning("Support_Email_Not_Valid");
        }

        // A blank or whitespace-only message fails with no warning.
        return input.text.Trim() != string.Empty;
    }

    private bool ShowSupportWarning(string text)
    {
        Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText(text));
        return false;
    }

    /// <summary>
    /// Shifts each character by the code of '1' (49), upward when forward is true and downward when
    /// false, so the two directions undo each other.
    /// </summary>
    private string Pass(string str, bool forward)
    {
        char[] array = str.ToCharArray();
        for (int i = 0; i < str.Length; i++)
        {
            if (forward)
            {
                array[i] += '1';
            }
            else
            {
                array[i] -= '1';
            }
        }
        return new string(array);
    }
}
