/*
 * Sends one form-encoded POST and collects the whole response body into an in-memory stream for
 * callers to read. Progress is reported to an optional ProxyControl while the body downloads.
 * Process discards any earlier dataStream, escapes the URL and writes the request body. It then
 * reads the response either in 16 KB pieces when no length is given, or into one buffer sized from
 * Content-Length. Cancel sets a flag that Process polls between steps and reads. LastError and
 * ConnectionActive are static, so all instances share them. Static helpers build the comma- and
 * newline-separated post strings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Miscellaneous;

namespace DraraRex.Server
{
    public class ProxyServerBase
    {
        /// <summary>
        /// When true, failures are not reported to the user through the Utility notifications.
        /// Success is still set false.
        /// </summary>
        public bool Silent = false;
        public bool NoErrorMsg = false;
        /// <summary>
        /// Static, so one error text is shared by every instance. Process clears it at the start of
        /// each call.
        /// </summary>
        protected static string _error_message = string.Empty;
        public ProxyControl proxyControl;
        /// <summary>
        /// Set only after a full response is read without cancellation. It stays null after a
        /// failure, a cancel, or a reply whose Content-Length is 0.
        /// </summary>
        public MemoryStream dataStream = null;
        /// <summary>
        /// Static, and set true once any instance gets a response. Nothing here sets it back to
        /// false.
        /// </summary>
        public static bool ConnectionActive = false;
        private bool _Cancel = false;
        private bool _Success = true;
        /// <summary>
        /// Ends up holding the response body that dataStream wraps.
        /// </summary>
        protected byte[] buffer;

        public static string LastError
        {
            get { return _error_message; }
            set { _error_message = value; }
        }

        /// <summary>
        /// The flag is never cleared. After Cancel, every later Process call on this instance
        /// returns false at its first check.
        /// </summary>
        public void Cancel()
        {
            _Cancel = true;
            _Success = false;
        }

        protected bool IsCancelled()
        {
            return _Cancel;
        }

        /// <summary>
        /// Gets the success of the last send-receive response process. Set to 'false' if any excpetion gets thrown
        /// during any attempt to communicate or retreive data from the server.
        /// </summary>
        public bool Success
        {
            get { return _Success; }
        }

        public ProxyServerBase()
        {
        }

        /// <summary>
        /// The base version does nothing and returns false. Subclasses supply the reading of
        /// dataStream.
        /// </summary>
        public virtual bool ProcessResponse()
        {
            return false;
        }

        /// <summary>
        /// Returns false on cancellation, an unusable URL, or a failure while sending. Once the
        /// response stage is reached it returns true even if reading failed, so callers must check
        /// Success and dataStream.
        /// </summary>
        public virtual bool Process(string url, string data)
        {
            if (dataStream != null)
            {
                dataStream.Close();
                dataStream = null;
            }

            _Success = true;
            LastError = "";

            if (IsCancelled()) return false;

            try
            {
                url = Uri.EscapeUriString(url);
            }
            catch
            {
                // An escaping failure leaves an empty URL, which the next check turns into a false
                // return.
                url = string.Empty;
            }

            if (IsCancelled() || url.Length <= 0) return false;

            WebRequest wreq = null;
            StreamWriter wreqWriter = null;

            // Create a request to the specified URL.
            try
            {
                wreq = WebRequest.Create(url);

                // Format the request.
                wreq.Method = "POST";
                wreq.ContentType = "application/x-www-form-urlencoded";
                wreq.ContentLength = data.Length;
                wreqWriter = new StreamWriter(wreq.GetRequestStream());

                // write it.
                wreqWriter.Write(data);
                // Closing the writer finishes the request body. Nulling it keeps the catch blocks
                // from closing it a second time.
                wreqWriter.Close();
                wreqWriter = null;
            }
            catch (ThreadAbortException)
            {
                // A thread abort returns false without any notification and leaves Success true.
                if (wreqWriter != null) wreqWriter.Close();
                if (wreq != null) wreq.Abort();
                return false;
            }
            catch
            {
                if (wreqWriter != null) wreqWriter.Close();
                if (wreq != null) wreq.Abort();
                if (!Silent) Utility.PhoneException();
                _Success = false;
                return false;
            }

            // Retrieve the data.
            HttpWebResponse wres = null;
            Stream wresStream = null;

            try
            {
                if (IsCancelled())
                {
                    wreq.Abort();
                    return false;
                }
                // Gives GetResponse 60 seconds. A timeout arrives as a WebException, which the
                // catch below reports with its own notification.
                wreq.Timeout = 60000;
                wres = (HttpWebResponse)wreq.GetResponse();
                if (IsCancelled())
                {
                    wres.Close();
                    wreq.Abort();
                    return false;
                }
                ConnectionActive = true;

                // -1 means the server sent no length, so reading continues until Read returns 0. A
                // length of 0 matches neither branch: no body is read and dataStream stays null.
                if (wres.ContentLength == -1)
                {
                    // read the response a piece at a time
                    wresStream = wres.GetResponseStream();
                    List<byte[]> bufferList = new List<byte[]>();
                    int LOCAL_BUFFER_SIZE = 16384;
                    // Starting at the buffer size makes the loop run at least once.
                    int bytesRead = LOCAL_BUFFER_SIZE;
                    int totalBytesRead = 0;

                    while (bytesRead > 0)
                    {
                        // Breaking here still copies the pieces read so far, but dataStream is not
                        // created.
                        if (IsCancelled()) break;

                        // set the buffer to read
                        buffer = new byte[LOCAL_BUFFER_SIZE];

                        // read it
                        Utility.ResetSleepTimer();
                        bytesRead = wresStream.Read(buffer, 0, LOCAL_BUFFER_SIZE);

                        // keep track o the total read: 
                        if (bytesRead > 0)
                        {
                            totalBytesRead += bytesRead;
                            // Trims each short read so the stored pieces add up to totalBytesRead.
                            // For example, reads of 16384 and 3616 bytes store a full piece and a
                            // 3616-byte piece, for 20000 in total.
                            if (bytesRead < LOCAL_BUFFER_SIZE) Array.Resize(ref buffer, bytesRead);
                            bufferList.Add(buffer);
                        }
                    }

                    wresStream.Close();
                    wresStream = null;

                    // copy each chunk into a single buffer (super..)
                    buffer = new byte[totalBytesRead];

                    // setup the size
                    SetTotalSize(totalBytesRead);

                    // copy each chunk and update the progress control
                    int count = 0;
                    // Progress is reported once per piece, with the running byte count.
                    foreach (byte[] chunk in bufferList)
                    {
                        for (int j = 0; j < chunk.Length && count < totalBytesRead; j++)
                        {
                            buffer[count++] = chunk[j];
                        }

                        SetSizeDownloaded(count);
                    }

                    // setup for the consumer, referencing the filled buffer 
                    if (!IsCancelled()) dataStream = new MemoryStream(buffer);
                }
                else if (wres.ContentLength > 0)
                {
                    // save the amount to read
                    SetTotalSize((int)wres.ContentLength);

                    // read the response into a data stream
                    wresStream = wres.GetResponseStream();
                   
                    // read it all at once:
                    buffer = new byte[wres.ContentLength];
                    Utility.ResetSleepTimer();
                    // Read may return fewer bytes than asked. For example, with Content-Length
                    // 5000, a first read of 3000 leads to a second read of 2000 at offset 3000.
                    // The next read asks for 0 bytes, returns 0 and ends the loop.
                    int chunk = wresStream.Read(buffer, 0, (int)wres.ContentLength);
                    int total = chunk;

                    while (chunk > 0)
                    {
                        if (IsCancelled()) break;
                        Utility.ResetSleepTimer();
                        chunk = wresStream.Read(buffer, total, (int)wres.ContentLength - total);
                        total += chunk;

                        SetSizeDownloaded(total);
                    }

                    wresStream.Close();
                    wresStream = null;

                    // setup for the consumer, referencing the filled buffer 
                    if (!IsCancelled()) dataStream = new MemoryStream(buffer);
                }

                wres.Close();
            }
            catch (Exception ex)
            {
                if (wresStream != null) wresStream.Close();
                if (wres != null) wres.Close();
                wreq.Abort();

                if (!Silent)
                {	// Check for the common out of memory exception...then don't 
                    // display the general web services error..
                    bool _get_ex_msg = true;
                    // Matches on the exact type name, so only these exact types get special
                    // handling.
                    switch (ex.GetType().Name)
                    {
                        case "OutOfMemoryException":
                            Utility.NotifyOutOfMemoryException();
                            _get_ex_msg = false;
                            break;
                        case "WebException":
                            WebException webEx = ex as WebException;
                            // Only timeouts get the timeout notice. Other WebException statuses
                            // fall through to the general notification.
                            if (webEx != null && webEx.Status == WebExceptionStatus.Timeout)
                            {                                        
                                Utility.NotifyTimeOutException();
                                _get_ex_msg = false;
                            }
                            break;
                        case "SocketException":
                        case "ObjectDisposedException":
                        // These failures end the call with no notification at all.
                        case "ThreadAbortException":
                            _get_ex_msg = false;
                            break;
                    }

                    if (_get_ex_msg) Utility.PhoneException();
                }
                // Set whether or not Silent is on, so callers can always detect a failed read.
                _Success = false;
            }

            // On the success path the response was already closed above, and this runs again
            // before returning.
            if (wres != null)
                wres.Close();

            if (wreq != null)
                wreq.Abort();

            return true;
        }

        public void SetTotalSize(int size)
        {
            // Invoke runs the delegate on the control's thread and waits for it to finish.
            // Nothing is reported when proxyControl is null.
            if (proxyControl != null) proxyControl.Invoke(proxyControl.delegateSetTotalSize, size);
        }

        public void SetSizeDownloaded(int size)
        {
            // Uses the same blocking Invoke as SetTotalSize, moving the progress position to the
            // bytes received so far.
            if (proxyControl != null) proxyControl.Invoke(proxyControl.delegateSetSizeDownloaded, size);
        }

        /// <summary>
        /// Free text for one comma-separated post field: "%" becomes "%25" and "," becomes "%2C",
        /// so text with neither goes out unchanged.
        /// </summary>
        public static string EscapePostField(string value)
        {
            return value.Replace("%", "%25").Replace(",", "%2C");
        }

        /// <summary>
        /// Appends newline-separated key=value lines. For example, phone p1 gives version=V1D10,
        /// model=OEMInfo and profileid=p1, each followed by a newline.
        /// </summary>
        public static void AppendDefaultServerPostKeyValuePairs(StringBuilder sb, string phone)
        {
            sb.Append("version=" + "V1D10" + "\nmodel=").Append(Utility.OEMInfo).Append("\nprofileid=").Append(phone).Append("\n");
        }

        /// <summary>
        /// Builds productId, a comma, OEMInfo, ^ and the phone. For example, productId X and phone
        /// p1 give X,OEMInfo^p1. An empty productId puts the fixed V1D10 token in its place.
        /// </summary>
        public static StringBuilder GetDefaultServerPostData(string phone, string productId)
        {
            StringBuilder sb = new StringBuilder();
            if (productId.Length > 0)
            {
                sb.Append(productId).Append(",");
            }
            else
            {
                sb.Append("V1D10,");
            }

            sb.Append(Utility.OEMInfo).Append("^");
            sb.Append(phone);
            return sb;
        }

        public static StringBuilder GetDefaultServerPostData(string phone)
        {
            // Passes an empty productId, so the post data always starts with the V1D10 token.
            return GetDefaultServerPostData(phone, string.Empty);
        }
    }
}
