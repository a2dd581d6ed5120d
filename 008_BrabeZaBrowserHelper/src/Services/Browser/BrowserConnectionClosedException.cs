/*
 * Signals that the input stream ended while a read was awaited.
 */
using System;

namespace BrabeZa.BrowserHelper.Services.Browser
{
  public class BrowserConnectionClosedException : Exception { }
}
