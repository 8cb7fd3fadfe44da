/*
 * Filtered log entries are buffered in a queue, and a dedicated background thread appends each one
 * to a file as a single-line XML element. Write checks the filter, enqueues the entry under the
 * queue's lock and signals an auto-reset event. The worker drains the queue through Read, passes
 * each entry to BackgroundWrite, and waits on the event only when the queue is empty. Dispose
 * queues a marker behind any pending entries and joins the worker, so those entries are processed
 * first. Subclasses can override GetFileName to send entries to different files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Xml;


namespace Common.Logging {
	public abstract class FileLogWriter : ILogWriter, IDisposable {
		public const string LogEntryTag = "log";

		/// <summary>
		/// Gets the name of the file the log entry is appended to.
		/// </summary>
		public virtual string GetFileName(IDictionary<string, string> logEntry) {
			return m_FileNamePath;
		}

		#region ILogWriter Members

		public ILogFilter Filter { get; protected set; }

		public virtual LogWriterTypes LogWriterType { get { return LogWriterTypes.BaseILogWriter; } }

		public void Write(IDictionary<string, string> logEntries) {
			// Filtering runs on the caller's thread, so rejected entries never reach the queue.
			if(!Filter.Allows(logEntries)) {
				return;
			}
			lock(((ICollection)incomingQueue).SyncRoot) {
				incomingQueue.Enqueue(logEntries);
			}
			// The auto-reset event stays signaled until the worker next waits, so a signal sent
			// while the worker is busy writing is not lost.
			waitHandle.Set();
		}
		#endregion

		protected virtual void BackgroundWrite(IDictionary<string, string> logEntry) {
			if(logEntry != null) {
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;
				settings.CloseOutput = true;
				settings.CheckCharacters = false;
				// Newlines are written as "&#10;" so each entry stays on one line of the file.
				settings.NewLineChars = "&#10;";
				settings.NewLineHandling = NewLineHandling.Replace;
				string filename = GetFileName(logEntry);
				try {
					// If opening or writing the file throws IOException, the entry is dropped and
					// not queued again.
					var stream = new FileStream(filename, FileMode.Append, FileAccess.Write, FileShare.Read);
					using(XmlWriter writer = XmlWriter.Create(stream, settings)) {
						writer.WriteStartElement(LogEntryTag);
						// "time" is always written first. ShouldWriteOutElement skips it in the
						// loop so it appears only once, and "logtype" is never written. For
						// example, {logtype, msg, time} gives <log><time/><msg/></log> with
						// values.
						WriteOutElementIfExists("time", logEntry, writer);
						foreach(var log in logEntry) {
							if(ShouldWriteOutElement(log.Key)) {
								WriteOutElement(writer, log.Key, log.Value);
							}
						}
						writer.WriteEndElement();
						writer.Flush();
						// The line break is written to the raw stream after the flush, so it
						// follows the closing tag outside the XML writer's newline replacement.
						var newline = settings.Encoding.GetBytes(Environment.NewLine);
						stream.Write(newline, 0, newline.Length);
						writer.Close();
					}
				}
				catch(IOException) {
					//File already opened and locked
				}
			}
		}

		private void WriteOutElementIfExists(string key, IDictionary<string, string> logEntry, XmlWriter writer) {
			string value;
			if(logEntry.TryGetValue(key, out value)) {
				WriteOutElement(writer, key, value);
			}
		}

		private void WriteOutElement(XmlWriter writer, string key, string value) {
			writer.WriteStartElement(key);
			// A null value produces an empty element.
			if(value != null) {
				writer.WriteValue(value);
			}
			writer.WriteEndElement();
		}

		private static bool ShouldWriteOutElement(string key) {
			return key != "logtype" && key != "time";
		}

		private void WorkerMethod() {
			do {
				var data = Read();
				// The shutdown marker queued by ShutdownWorker is a dedicated instance, matched by
				// reference, so an empty entry written by a caller does not end the thread.
				if(ReferenceEquals(data, shutdownMarker)) {
					break;
				}
				if(data != null) {
					BackgroundWrite(data);
				}
				else {
					// The worker blocks only after Read found the queue empty.
					waitHandle.WaitOne();
				}
			} while(true);
		}

		protected IDictionary<string, string> Read() {
			lock(((ICollection)incomingQueue).SyncRoot) {
				// An empty queue yields null instead of throwing, and the worker treats null as
				// the signal to wait.
				return incomingQueue.Count > 0 ? incomingQueue.Dequeue() : null;
			}
		}
		private string m_FileNamePath;
		private EventWaitHandle waitHandle = new AutoResetEvent(false);

		private Queue<IDictionary<string, string>> incomingQueue;
		private Thread worker;
		private readonly IDictionary<string, string> shutdownMarker = new Dictionary<string, string>();

		/// <summary>
		/// Default constructor using a PassAllLogFilter.
		/// </summary>
		protected FileLogWriter()
			: this(new PassAllLogFilter()) {
		}

		/// <summary>
		/// Constructor setting the file path and the filter.
		/// </summary>
		protected FileLogWriter(string path, ILogFilter filter)
			: this(filter) {
			m_FileNamePath = path;
		}

		/// <summary>
		/// Constructor setting the filter.
		/// </summary>
		protected FileLogWriter(ILogFilter filter) {
			m_FileNamePath = string.Empty;

			incomingQueue = new Queue<IDictionary<string, string>>();

			Filter = filter;
			// The thread is named after the runtime type and started as soon as the filter and
			// queue exist.
			worker = BrimstoneThread.CreateThread(GetType().Name, WorkerMethod);
			worker.Start();
		}

		#region IDisposable Members
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if(disposing) {
				ShutdownWorker();
				// Join waits until the worker reaches the marker, and the event is closed only
				// afterwards, so the worker never waits on a closed handle.
				worker.Join();
				waitHandle.Close();
			}
		}
		#endregion

		private void ShutdownWorker() {
			lock(((ICollection)incomingQueue).SyncRoot) {
				incomingQueue.Enqueue(shutdownMarker);
			}

			waitHandle.Set();
		}
	}
}
