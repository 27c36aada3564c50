/*
 * Sends a print intent's text to one of three outputs: the WPF print system, a raw TCP socket on
 * port 9100, or a serial port. Each method splits the content on the shared separator and drops
 * empty lines. Lines that begin with the 8-character marker are skipped on the dialog path. On the
 * TCP and serial paths those lines are decoded as semicolon-separated byte values. The TCP and
 * serial paths also wrap the body in the printer template's pre/post commands and blank-line
 * counts. Every method logs any exception and returns false, otherwise true.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;
using Common.Log;
using SDKGartaFen.Entities;

public sealed class ReceiptPrinter
{
  /// <summary>
  /// Wrapped in an array because string.Split needs a string array for a string separator. The TCP
  /// path also appends the same resource once per blank line.
  /// </summary>
  private static string[] LineSeparator = new string[1]
  {
    StringResources.Get(-1863662102)
  };

  public static bool PrintToDialog(GartaFenIntencaoImpressao intent)
  {
    LogHelper.Trace(string.Empty, StringResources.Get(-1863651344), StringResources.Get(-1863662083), StringResources.Get(-1863651344), string.Empty);
    try
    {
      string conteudo = intent.conteudo;
      LogHelper.Trace(string.Empty, StringResources.Get(-1863662316) + conteudo, string.Empty);
      string text = string.Empty;
      // StringSplitOptions.None keeps empty entries, so consecutive separators yield empty
      // strings; the next check drops them.
      foreach (string line in conteudo.Split(LineSeparator, StringSplitOptions.None))
      {
        // Keeps a line unless it is empty or its first 8 characters equal the marker. Lines
        // shorter than 8 characters skip the Substring call, so it cannot throw.
        if (line != string.Empty && (line.Length < 8 || !(line.Substring(0, 8) == StringResources.Get(-1863662298))))
          text += line + Environment.NewLine;
      }
      // All kept text goes into one Run of one Paragraph. PrintDocument is called without
      // ShowDialog, so the job goes to the dialog's default queue; the second argument is the job
      // description.
      new PrintDialog().PrintDocument(((IDocumentPaginatorSource) new FlowDocument(new Paragraph(new Run(text)))).DocumentPaginator, StringResources.Get(-1863662281));
      LogHelper.Trace(StringResources.Get(-1863662248));
    }
    catch (Exception ex)
    {
      LogHelper.Error(StringResources.Get(-1863662972), ex);
      return false;
    }
    return true;
  }

  public static bool PrintToTcpPrinter(GartaFenIntencaoImpressao intent, string printerHost)
  {
    string conteudo = intent.conteudo;
    string preLines = string.Empty;
    string postLines = string.Empty;
    LogHelper.Trace(string.Empty, StringResources.Get(-1863651344), StringResources.Get(-1863662932), StringResources.Get(-1863651344), string.Empty);
    LogHelper.Trace(string.Empty, StringResources.Get(-1863662316) + conteudo, string.Empty);
    string preCommand = string.Empty;
    string postCommand = string.Empty;
    try
    {
      if (!string.IsNullOrEmpty(intent.impressora.impressoraTemplate.comandoPre))
      {
        try
        {
          StringBuilder stringBuilder = new StringBuilder();
          // comandoPre holds decimal byte values separated by ';', e.g. "27;64" becomes chars 27
          // and 64. An entry that fails to parse, including one above 255, leaves result at 0 and
          // adds char 0.
          foreach (string s in intent.impressora.impressoraTemplate.comandoPre.Split(';'))
          {
            byte result;
            byte.TryParse(s, out result);
            stringBuilder.Append(Convert.ToChar(result));
          }
          preCommand = stringBuilder.ToString();
          LogHelper.Trace(StringResources.Get(-1863662900));
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      // This variable is reused below for quantidadeLinhasPos.
      int? quantidadeLinhasPre;
      if (intent.impressora.impressoraTemplate.quantidadeLinhasPre.HasValue)
      {
        quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPre;
        int lineCount = quantidadeLinhasPre.Value;
        // Appends one separator per count, e.g. 3 gives three. A count of zero or less appends
        // nothing.
        for (int lineIndex = 1; lineIndex <= lineCount; ++lineIndex)
          preLines += StringResources.Get(-1863662102);
        LogHelper.Trace(StringResources.Get(-1863662853));
      }
      quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPos;
      if (quantidadeLinhasPre.HasValue)
      {
        quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPos;
        int lineCount = quantidadeLinhasPre.Value;
        for (int lineIndex = 1; lineIndex <= lineCount; ++lineIndex)
          postLines += StringResources.Get(-1863662102);
        LogHelper.Trace(StringResources.Get(-1863663046));
      }
      if (!string.IsNullOrEmpty(intent.impressora.impressoraTemplate.comandoPos))
      {
        try
        {
          StringBuilder stringBuilder = new StringBuilder();
          foreach (string s in intent.impressora.impressoraTemplate.comandoPos.Split(';'))
          {
            byte result;
            byte.TryParse(s, out result);
            stringBuilder.Append(Convert.ToChar(result));
          }
          postCommand = stringBuilder.ToString();
          LogHelper.Trace(StringResources.Get(-1863662987));
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      // Body lines are added with AppendLine, so they end in Environment.NewLine rather than the
      // separator resource.
      StringBuilder body = new StringBuilder();
      foreach (string line in conteudo.Split(LineSeparator, StringSplitOptions.None))
      {
        if (line != string.Empty)
        {
          // Command line: every occurrence of the marker and of the second resource string is
          // removed, not only a prefix. The rest is split on ';' and each trimmed entry is parsed
          // as a byte. Unparsable entries become char 0, as in the template commands.
          if (line.Length >= 8 && line.Substring(0, 8) == StringResources.Get(-1863662298))
          {
            string[] array = line.Replace(StringResources.Get(-1863662298), string.Empty).Replace(StringResources.Get(-1863662688), string.Empty).Split(';').ToArray<string>();
            int length = array.Length;
            for (int byteIndex = 1; byteIndex <= length; ++byteIndex)
            {
              try
              {
                byte result;
                byte.TryParse(array[byteIndex - 1].Trim(), out result);
                body.Append(Convert.ToChar(result));
              }
              catch (Exception ex)
              {
                throw ex;
              }
            }
          }
          else
            body.AppendLine(line);
        }
      }
      LogHelper.Trace(StringResources.Get(-1863662672));
      // The constructor resolves the host and connects at once. A refused or unreachable printer
      // throws and is caught below, so the method returns false.
      using (TcpClient tcpClient = new TcpClient(printerHost, 9100))
      {
        // Send order is pre blank lines, one separator, pre command, body, post blank lines, one
        // separator, post command. With quantidadeLinhasPre 2, three separators come before the
        // pre command. The whole message is written in one call.
        string payload = preLines + StringResources.Get(-1863662102) + preCommand + body.ToString();
        string message = payload + postLines + StringResources.Get(-1863662102) + postCommand;
        // Latin-1 turns each char 0-255 into the byte of the same value, so the command bytes and
        // accented text reach the printer unchanged.
        byte[] bytes = Encoding.Latin1.GetBytes(message);
        tcpClient.GetStream().Write(bytes, 0, bytes.Length);
        tcpClient.Close();
        LogHelper.Trace(StringResources.Get(-1863662593));
      }
    }
    catch (Exception ex)
    {
      // Also catches parse-free failures such as a null template or null content, since those
      // members are dereferenced inside the try.
      LogHelper.Error(StringResources.Get(-1863662810), ex);
      return false;
    }
    return true;
  }

  public static bool PrintToSerialPort(GartaFenIntencaoImpressao intent, string portName)
  {
    LogHelper.Trace(string.Empty, StringResources.Get(-1863651344), StringResources.Get(-1863662769), StringResources.Get(-1863651344), string.Empty);
    try
    {
      string conteudo = intent.conteudo;
      LogHelper.Trace(string.Empty, StringResources.Get(-1863662316) + conteudo, string.Empty);
      // The port uses SerialPort defaults apart from the write timeout and the encoding; the IsOpen
      // check is always true on a new instance. The using closes it also when a write throws.
      using SerialPort serialPort = new SerialPort(portName);
      // Latin-1, as on the TCP path: chars 0-255 are written as the bytes of the same value.
      serialPort.Encoding = Encoding.Latin1;
      if (!serialPort.IsOpen)
      {
        serialPort.Open();
        LogHelper.Trace(string.Empty, StringResources.Get(-1863662739));
      }
      // Set after Open. A write blocked longer than 2000 ms throws TimeoutException, and the outer
      // catch makes the method return false.
      serialPort.WriteTimeout = 2000;
      if (!string.IsNullOrEmpty(intent.impressora.impressoraTemplate.comandoPre))
      {
        try
        {
          StringBuilder stringBuilder = new StringBuilder();
          foreach (string s in intent.impressora.impressoraTemplate.comandoPre.Split(';'))
          {
            byte result;
            byte.TryParse(s, out result);
            stringBuilder.Append(Convert.ToChar(result));
          }
          // Unlike the TCP path, each part goes to the port as soon as it is built, and no extra
          // separator precedes the pre command.
          serialPort.Write(stringBuilder.ToString());
          LogHelper.Trace(string.Empty, StringResources.Get(-1863662731), string.Empty);
          LogHelper.Trace(string.Empty, string.Format(StringResources.Get(-1863663470), stringBuilder.ToString()), string.Empty);
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      int? quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPre;
      if (quantidadeLinhasPre.HasValue)
      {
        try
        {
          quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPre;
          int lineCount = quantidadeLinhasPre.Value;
          for (int lineIndex = 1; lineIndex <= lineCount; ++lineIndex)
          {
            // WriteLine with an empty string sends only the port's NewLine value, giving one blank
            // line per count.
            serialPort.WriteLine(string.Empty);
            LogHelper.Trace(StringResources.Get(-1863663439));
          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      foreach (string line in conteudo.Split(LineSeparator, StringSplitOptions.None))
      {
        if (line != string.Empty)
        {
          if (line.Length >= 8 && line.Substring(0, 8) == StringResources.Get(-1863662298))
          {
            // Decoded the same way as on the TCP path, but each command line goes to the port with
            // Write, so no newline follows it.
            string[] array = line.Replace(StringResources.Get(-1863662298), string.Empty).Replace(StringResources.Get(-1863662688), string.Empty).Split(';').ToArray<string>();
            StringBuilder stringBuilder = new StringBuilder();
            int length = array.Length;
            for (int byteIndex = 1; byteIndex <= length; ++byteIndex)
            {
              try
              {
                byte result;
                byte.TryParse(array[byteIndex - 1].Trim(), out result);
                stringBuilder.Append(Convert.ToChar(result));
              }
              catch (Exception ex)
              {
                throw ex;
              }
            }
            string command = stringBuilder.ToString();
            serialPort.Write(command);
          }
          else
          {
            // Text lines end with the port's NewLine, not Environment.NewLine as on the TCP path.
            serialPort.WriteLine(line);
          }
        }
      }
      LogHelper.Trace(StringResources.Get(-1863663370));
      quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPos;
      if (quantidadeLinhasPre.HasValue)
      {
        try
        {
          quantidadeLinhasPre = intent.impressora.impressoraTemplate.quantidadeLinhasPos;
          int lineCount = quantidadeLinhasPre.Value;
          for (int lineIndex = 1; lineIndex <= lineCount; ++lineIndex)
            serialPort.WriteLine(string.Empty);
          LogHelper.Trace(StringResources.Get(-1863663581));
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      if (!string.IsNullOrEmpty(intent.impressora.impressoraTemplate.comandoPos))
      {
        try
        {
          StringBuilder stringBuilder = new StringBuilder();
          foreach (string s in intent.impressora.impressoraTemplate.comandoPos.Split(';'))
          {
            byte result;
            byte.TryParse(s, out result);
            stringBuilder.Append(Convert.ToChar(result));
          }
          serialPort.Write(stringBuilder.ToString());
          LogHelper.Trace(StringResources.Get(-1863663520));
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      // The using declaration also disposes the port when the method leaves this block.
      serialPort.Close();
    }
    catch (Exception ex)
    {
      // Failures from Open, such as a missing or busy port, land here as well, so the method
      // returns false.
      LogHelper.Error(StringResources.Get(-1863663214), ex);
      return false;
    }
    return true;
  }
}
