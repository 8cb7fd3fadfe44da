namespace Common
{
    using System;
    using System.IO;
    using System.Net;

    using Common.Logging;

    /// <summary>
    /// Provides functionality for uploading files to FTP sites.
    /// </summary>
    public class FtpClient
    {
        /// <summary>
        /// Point to the ftp address.
        /// </summary>
        private Uri m_FtpAddress;

        /// <summary>
        /// The port for this ftp connection.
        /// </summary>
        private int m_iPort = 21;

        /// <summary>
        /// The user name for this ftp connection.
        /// </summary>
        private string m_UserName = string.Empty;

        /// <summary>
        /// The password for this ftp connection.
        /// </summary>
        private string m_Password = string.Empty;

        /// <summary>
        /// An event to notify progress of upload.
        /// </summary>
        public event UploadProgressChanged OnUploadProgressChanged;

        /// <summary>
        /// An event to notify that a file upload is complete.
        /// </summary>
        public event UploadComplete OnUploadComplete;

        /// <summary>
        /// How many Bytes have been sent.
        /// </summary>
        private long m_iBytesSent;

        /// <summary>
        /// Total bytes we have to send.
        /// </summary>
        private long m_iTotalBytesToSend;

        /// <summary>
        /// A callback delegate to allow notification when an upload is complete.
        /// </summary>
        public delegate void UploadComplete();

        /// <summary>
        /// A callback delegate to allow notification of upload progress.
        /// </summary>
        /// <param name="bytesSent">The number of bytes that have been sent.</param>
        /// <param name="bytesTotal">The total number of bytes to send.</param>
        public delegate void UploadProgressChanged(long bytesSent, long bytesTotal);

        /// <summary>
        /// Initializes an FTP client for performing operations.
        /// </summary>
        /// <param name="ftpAddress">The base FTP address.</param>
        /// <param name="userName">The user name to use when connecting to the FTP site.</param>
        /// <param name="password">The password to use when connecting to the FTP site.</param>
        public FtpClient(string ftpAddress, string userName, string password)
        {
            // Passes the field's initial value of 21, the default FTP port.
            this.Initialize(ftpAddress, userName, password, this.m_iPort);
        }

        /// <summary>
        /// Initializes an FTP client for performing operations.
        /// </summary>
        /// <param name="ftpAddress">The base FTP address.</param>
        /// <param name="userName">The user name to use when connecting to the FTP site.</param>
        /// <param name="password">The password to use when connecting to the FTP site.</param>
        /// <param name="port">The port to connect on.</param>
        public FtpClient(string ftpAddress, string userName, string password, int port)
        {
            this.Initialize(ftpAddress, userName, password, port);
        }

        public void Initialize(string ftpAddress, string userName, string password, int port)
        {
            // Throws UriFormatException for a relative or malformed address, so the client cannot
            // be built without an absolute base URI.
            this.m_FtpAddress = new Uri(ftpAddress);
            this.m_UserName = userName;
            this.m_Password = password;
            // A port written in the address wins; otherwise requests go to this port.
            this.m_iPort = port;
            if (this.m_FtpAddress.IsDefaultPort)
            {
                this.m_FtpAddress = new UriBuilder(this.m_FtpAddress) { Port = port }.Uri;
            }
        }

        /// <summary>
        /// Lists the files and directories located at the base directory on the FTP server.
        /// Use string.Empty to list the contents of the base directory.
        /// </summary>
        /// <param name="baseDirectory">The base directory.</param>
        /// <returns>An array containing all the contents of the base directory.</returns>
        public string[] ListDirectory(string baseDirectory)
        {
            string[] directoryListing = null;

            // An empty directory lists the base address itself, because CreateFtpRequest skips
            // combining for null or empty input.
            FtpWebRequest request = this.CreateFtpRequest(WebRequestMethods.Ftp.ListDirectory, baseDirectory);

            string listing = GetFtpStringResponse(request);

            // Splits on the FTP line end or the local newline sequence and drops blank entries, so an
            // empty listing returns an empty array, not null.
            directoryListing = listing.Split(new string[] { "\r\n", Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            return directoryListing;
        }

        /// <summary>
        /// Creates a directory on the FTP server.
        /// </summary>
        /// <param name="directoryName">The name (and path) of the directory to create.</param>
        /// <returns><c>true</c> if the directory was created, <c>false</c> otherwise.</returns>
        public bool CreateDirectory(string directoryName)
        {
            bool fCreated = false;

            // The leading slash makes the path relative to the server root, replacing any path in
            // the base address when the URIs are combined.
            FtpWebRequest request = this.CreateFtpRequest(WebRequestMethods.Ftp.MakeDirectory , "/" + directoryName);

            // Any non-empty response text is treated as failure; server errors surface as
            // WebException instead of false.
            fCreated = GetFtpResponse(request);

            return fCreated;
        }

        /// <summary>
        /// Deletes a file on the FTP server.
        /// </summary>
        /// <param name="fileName">The file to delete.</param>
        /// <returns><c>true</c> if the file was deleted, <c>false</c> otherwise.</returns>
        public bool DeleteFile(string fileName)
        {
            bool fDeleted = false;

            // As with CreateDirectory, server errors surface as WebException.
            FtpWebRequest request = this.CreateFtpRequest(WebRequestMethods.Ftp.DeleteFile, "/" + fileName);
            fDeleted = GetFtpResponse(request);

            return fDeleted;
        }

        /// <summary>
        /// Deletes a directory on the FTP server.
        /// </summary>
        /// <param name="directoryName">The directory to delete.</param>
        /// <returns><c>true</c> if the directory was deleted, <c>false</c> otherwise.</returns>
        public bool DeleteDirectory(string directoryName)
        {
            bool fDeleted = false;

            FtpWebRequest request = this.CreateFtpRequest(WebRequestMethods.Ftp.RemoveDirectory, "/" + directoryName);
            fDeleted = GetFtpResponse(request);

            return fDeleted;
        }

        /// <summary>
        /// Downloads a file from the FTP server.
        /// </summary>
        /// <param name="serverUri">The server URI containing the file to download.</param>
        /// <param name="localFileName">The local file name to save the file to.</param>
        public void DownloadFile(Uri serverUri, string localFileName)
        {
            FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(serverUri);
            reqFTP.Credentials = new NetworkCredential(this.m_UserName, this.m_Password);
            reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

            // Active mode is forced on this platform; elsewhere passive mode is chosen unless the
            // host resolves first to the loopback address.
            if (OSInfo.IsXPEmbedded())
            {
                reqFTP.UsePassive = false;
            }
            else
            {
                try
                {
                    System.Net.IPHostEntry hoste;
                    hoste = System.Net.Dns.GetHostEntry(serverUri.Host);
                    // An empty address list counts as non-local, so passive mode is used.
                    if ((hoste.AddressList.Length == 0) || (!System.Net.IPAddress.Loopback.Equals(hoste.AddressList[0])))
                    {
                        // get spec random port
                        reqFTP.UsePassive = true;
                    }
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // can't ResolveHost so use default
                    reqFTP.UsePassive = true;
                }
            }

            ServicePoint sp = reqFTP.ServicePoint;
            // Limits this server endpoint to one connection at a time, which affects every request
            // sharing the same ServicePoint.
            sp.ConnectionLimit = 1;

            Stream ftpStream = null;
            using (FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse())
            {
                ftpStream = response.GetResponseStream();
                if (ftpStream != null)
                {
                    using (BinaryReader reader = new BinaryReader(ftpStream))
                    {
                        // FileMode.Create truncates an existing local file, and FileShare.None
                        // keeps others from opening it while the download runs.
                        using (FileStream localStream = File.Open(localFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            using (BinaryWriter writer = new BinaryWriter(localStream))
                            {
                                Byte[] readBuffer = new Byte[65536];
                                int readCount = reader.Read(readBuffer, 0, readBuffer.Length);
                                // A read of zero marks the end of the stream; shorter reads in
                                // between are normal and the loop keeps going.
                                while (readCount > 0)
                                {
                                    writer.Write(readBuffer, 0, readCount);
                                    readCount = reader.Read(readBuffer, 0, readBuffer.Length);
                                }

                                writer.Close();
                            }

                            localStream.Close();
                        }

                        reader.Close();
                    }
                }

                response.Close();
            }
        }

        /// <summary>
        /// Uploads a single file to the FTP server.
        /// </summary>
        /// <param name="localFileName">The local file name to upload.</param>
        /// <param name="ftpFileName">The remote file name to upload to.</param>
        /// <returns><c>true</c> if the file was uploaded successfully, <c>false</c> otherwise.</returns>
        public bool UploadFile(string localFileName, string ftpFileName)
        {
            // As with directories, the leading slash anchors the remote name at the server root.
            FtpWebRequest request = this.CreateFtpRequest(WebRequestMethods.Ftp.UploadFile, "/" + ftpFileName);
            request.UseBinary = true;

            // Server refusals (login, permissions, transfer) are logged and give false.
            try
            {
                using (FileStream fileReader = File.OpenRead(localFileName))
                {
                    byte[] bytes = new byte[65536];
                    // Tells the server the exact size before the data stream is opened.
                    request.ContentLength = fileReader.Length;

                    using (Stream stream = request.GetRequestStream())
                    {
                        int bytesSent = 0;

                        do
                        {
                            // The loop ends after the first read shorter than the buffer, so a file
                            // whose length is an exact multiple of 65536 bytes ends with one extra
                            // empty write.
                            bytesSent = fileReader.Read(bytes, 0, bytes.Length);
                            stream.Write(bytes, 0, bytesSent);

                            // The counter is not reset here, so for a single upload it keeps growing
                            // across calls and the reported total stays whatever the last directory
                            // upload set.
                            this.m_iBytesSent += bytesSent;

                            this.UpdateUploadProgress();
                        } while (bytesSent >= bytes.Length);
                    }
                }

                // The server's reply to the finished transfer; an error reply throws.
                request.GetResponse().Close();
            }
            catch (WebException e)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "FTP upload of '" + localFileName + "' failed: " + e.Message);
                return false;
            }

            if (this.OnUploadComplete != null)
            {
                this.OnUploadComplete();
            }

            return true;
        }

        /// <summary>
        /// Uploads all the files in a directory to the FTP server.
        /// </summary>
        /// <param name="sourceDirectory">The source directory to upload from.</param>
        /// <param name="destinationDirectory">The directory to upload contents to.</param>
        public bool UploadAllFilesInDirectory(string sourceDirectory, string destinationDirectory)
        {
            string[] filesToUpload = Directory.GetFiles(sourceDirectory);

            // Both counters are reset and the total measured over all files first, so progress
            // events run from 0 toward the sum of every file length in the directory.
            this.m_iTotalBytesToSend = 0;
            this.m_iBytesSent = 0;
            foreach (string file in filesToUpload)
            {
                using (FileStream fileReader = File.OpenRead(file))
                {
                    this.m_iTotalBytesToSend += fileReader.Length;
                }
            }

            bool fUploaded = true;
            foreach (string file in filesToUpload)
            {
                // Only top-level files are sent; subdirectories are not walked.
                string fileDestination = destinationDirectory + "/" + Path.GetFileName(file);

                if (UploadFile(file, fileDestination) == false)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Could not upload file: '" + fileDestination + "'");
                    fUploaded = false;
                }
            }

            return fUploaded;
        }

        /// <summary>
        /// Uploads a directory and all its contents to a server.
        /// </summary>
        /// <param name="sourceDirectory">The local directory to upload from.</param>
        /// <param name="targetDirectory">The directory to upload the contents to.</param>
        /// <returns><c>true</c> if the directory was uploaded successfully, <c>false</c> otherwise.</returns>
        public bool UploadDirectory(string sourceDirectory, string targetDirectory)
        {
            // A failed create is only logged and the upload goes on, so an existing target
            // directory, which the server refuses with an error, does not stop the upload.
            bool fCreated = false;
            try
            {
                fCreated = this.CreateDirectory(targetDirectory);
            }
            catch (WebException)
            {
                // Logged below as a failed create.
            }

            if (!fCreated)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Could not create directory: '" + targetDirectory + "'");
            }

            // Taken when any file of the directory failed to upload.
            if (!this.UploadAllFilesInDirectory(sourceDirectory, targetDirectory))
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Could not upload directory contents.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Return the contents of a file from the FTP site.
        /// </summary>
        /// <param name="ftpFileName">The FTP file name to be retrieved.</param>
        /// <returns>The contents of the file.</returns>
        public string GetFileContents(string ftpFileName)
        {
            string fileContents = string.Empty;

            FtpWebRequest request = this.CreateFtpRequest(WebRequestMethods.Ftp.DownloadFile, ftpFileName);

            fileContents = GetFtpStringResponse(request);
            // Trimmed, so leading or trailing whitespace and line endings in the remote file are
            // lost.
            fileContents = fileContents.Trim();

            return fileContents;
        }

        /// <summary>
        /// Creates a default FTP request.
        /// </summary>
        /// <param name="ftpRequestType">The FTP request type for this call. For example, WebRequestMethods.Ftp.MakeDirectory</param>
        /// <param name="baseDirectory">The base directory where this operation takes place</param>
        /// <returns>An FTP request object</returns>
        protected FtpWebRequest CreateFtpRequest(string ftpRequestType, string baseDirectory)
        {
            FtpWebRequest ftpRequest = null;

            Uri uriAddress = this.m_FtpAddress;

            if (!String.IsNullOrEmpty(baseDirectory))
            {
                // Relative URI combining follows the standard rules: without a trailing slash on
                // the base, the base's last segment is replaced; a leading slash resets to the
                // root.
                uriAddress = new Uri(this.m_FtpAddress, new Uri(baseDirectory, UriKind.Relative));
            }

            ftpRequest = (FtpWebRequest)WebRequest.Create(uriAddress);
            // Each request closes its control connection when done, so no session is reused
            // between calls.
            ftpRequest.KeepAlive = false;
            ftpRequest.Method = ftpRequestType;

            ftpRequest.Credentials = new NetworkCredential(this.m_UserName, this.m_Password);

            return ftpRequest;
        }

        protected static string GetFtpStringResponse(WebRequest ftpRequest)
        {
            // string to store the contents of the response from FTP
            string sResponse = string.Empty;

            // get the web response to plug into our stream reader
            using (FtpWebResponse ftpResponse = (FtpWebResponse)ftpRequest.GetResponse())
            {
                // get a handle to the response stream so we can pass it to the reader class
                using (Stream responseStream = ftpResponse.GetResponseStream())
                {
                    using (StreamReader ftpResponseReader = new StreamReader(responseStream))
                    {
                        sResponse = ftpResponseReader.ReadToEnd();
                        ftpResponseReader.Close();
                    }

                    responseStream.Close();
                }

                ftpResponse.Close();
            }

            return sResponse;
        }

        protected static bool GetFtpResponse(WebRequest ftpRequest)
        {
            // string to store the contents of the response from FTP
            string sResponse = string.Empty;

            // get the web response to plug into our stream reader
            using (FtpWebResponse ftpResponse = (FtpWebResponse)ftpRequest.GetResponse())
            {
                // get a handle to the response stream so we can pass it to the reader class
                using (Stream responseStream = ftpResponse.GetResponseStream())
                {
                    using (StreamReader ftpResponseReader = new StreamReader(responseStream))
                    {
                        sResponse = ftpResponseReader.ReadToEnd();
                        ftpResponseReader.Close();
                    }

                    responseStream.Close();
                }

                ftpResponse.Close();
            }

            // An empty body is taken as success; commands such as make-directory normally return
            // no data.
            if (string.IsNullOrEmpty(sResponse))
            {
                return true;
            }

            // not sure what kind of response was put here
            return false;
        }

        /// <summary>
        /// Update the amount of data that has been uploaded.
        /// </summary>
        protected void UpdateUploadProgress()
        {
            if (this.OnUploadProgressChanged != null)
            {
                this.OnUploadProgressChanged(this.m_iBytesSent, this.m_iTotalBytesToSend);
            }
        }
    }
}
