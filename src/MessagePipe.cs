/*
 * Wraps a Windows named pipe through kernel32 calls, as a server or as a client. In server mode a
 * background thread keeps creating pipe instances, waits for a client on each, adds it to the
 * shared clients list and starts a read thread for it. In client mode one pipe is opened at
 * construction and read on one thread. Every read thread decodes UTF-16 text, splits it into XML
 * packets and raises MessageReceived. Send methods serialize a packet and write it to every client
 * or to the server, and Stop tears down the server-side clients.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using NetDataLib;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace MyVoiceConfTest
{
    public class MessagePipe
    {
        public delegate void MessageReceivedHandler(MessagePipe server, Client client, PipeMessagePacket message);

        /// <summary>
        /// Win32 values: the open mode for CreateNamedPipe, and the access rights and disposition
        /// for CreateFile. FILE_FLAG_OVERLAPPED has the same bit value as GENERIC_WRITE but goes in
        /// a different argument.
        /// </summary>
        public const UInt32 DUPLEX = 0x00000003;
        public const UInt32 GENERIC_READ = (0x80000000);
        public const UInt32 GENERIC_WRITE = (0x40000000);
        public const UInt32 OPEN_EXISTING = 3;
        public const UInt32 FILE_FLAG_OVERLAPPED = (0x40000000);
        public const int ERROR_PIPE_CONNECTED = 535;

        /// <summary>
        /// Size of each read and of the pipe's in and out buffers; the read buffer has two more
        /// bytes for the terminator.
        /// </summary>
        public const int BUFFER_SIZE = 4096;

        /// <summary>
        /// One connected server-side pipe instance: the handle from CreateNamedPipe and the async
        /// stream over it. Stop and the client's read thread both close these under the clients
        /// lock.
        /// </summary>
        public class Client
        {
            public SafeFileHandle handle;
            public FileStream stream;
        }

        private Thread listenThread;
        private bool running;

        /// <summary>
        /// server selects the mode. clients is created only in server mode; stream and handle are
        /// set only by Connect.
        /// </summary>
        private bool server;
        private List<Client> clients;

        private FileStream stream;
        private SafeFileHandle handle;
        private Thread readThread;

        public event MessageReceivedHandler MessageReceived;

        public string PipeName { get; set; }

        /// <summary>
        /// Set only by Connect once the handle opens; while it is false, SendMessage in client mode
        /// writes nothing.
        /// </summary>
        public bool Connected { get; private set; }

        /// <summary>
        /// Work starts at once. Server mode returns after starting the listen thread; client mode
        /// returns after one connect attempt, which is not retried.
        /// </summary>
        public MessagePipe(string pipeName, bool createPipe)
        {
            this.server = createPipe;
            this.PipeName = pipeName;

            if(server)
            {
                clients = new List<Client>();
                StartServer();
            }
            else
            {
                Connect();
            }
        }

        private void StartServer()
        {
            if(server)
            {
                running = true;
                listenThread = new Thread(ListenForClients);
                listenThread.IsBackground = true;
                listenThread.Name = "PipeListen";
                listenThread.Start();
            }
        }

        /// <summary>
        /// Each pass makes a new pipe instance and blocks in ConnectNamedPipe until a client opens
        /// it, so an instance is waiting for the next client after each one connects. Failures
        /// pause a second and retry. running is only checked at the top of the loop.
        /// </summary>
        private void ListenForClients()
        {
            while (running)
            {
                ClientWarningManager.get().reportTrace("Creating named pipe. PipeName=" + PipeName);

                // Mode 0 is byte mode, 255 is the unlimited-instances value, and both buffers are
                // BUFFER_SIZE.
                SafeFileHandle clientHandle = CreateNamedPipe(
                       PipeName,
                       DUPLEX | FILE_FLAG_OVERLAPPED,
                       0,
                       255,
                       BUFFER_SIZE,
                       BUFFER_SIZE,
                       0,
                       IntPtr.Zero);

                                //could not create named pipe
                if (clientHandle.IsInvalid)
                {
                    ClientWarningManager.get().reportError("Failed to create pipe. PipeName=" + PipeName);
                    Thread.Sleep(1000);  // wait a second
                    continue;
                }

                ClientWarningManager.get().reportTrace("Connecting to pipe. PipeName=" + PipeName);

                int success = ConnectNamedPipe(clientHandle, IntPtr.Zero);
                // A client that connected between CreateNamedPipe and ConnectNamedPipe is
                // reported as ERROR_PIPE_CONNECTED: it is connected all the same.
                if (success == 0 && Marshal.GetLastWin32Error() == ERROR_PIPE_CONNECTED)
                    success = 1;

                ClientWarningManager.get().reportTrace("Connect to pipe returned. PipeName=" + PipeName);                

                //could not connect client
                if (success == 0)
                {
                    ClientWarningManager.get().reportError("Connect to pipe failed. PipeName=" + PipeName);
                    clientHandle.Close();
                    Thread.Sleep(1000);  // wait a second
                    continue;
                }

                ClientWarningManager.get().reportTrace("Connect to pipe successfull. PipeName=" + PipeName);

                // The stream exists before the client joins the list, so every broadcast can
                // write to it. isAsync true matches the overlapped flag the handle was created with.
                Client client = new Client();
                client.handle = clientHandle;
                client.stream = new FileStream(clientHandle, FileAccess.ReadWrite, BUFFER_SIZE, true);

                lock (clients)
                    clients.Add(client);

                // Each client gets its own read thread; the readThread field holds only the latest
                // one.
                readThread = new Thread(new ParameterizedThreadStart(Read));
                readThread.IsBackground = true;
                readThread.Name = "PipeRead";
                readThread.Start(client);
            }
        }

        /// <summary>
        /// Opens the existing pipe with no sharing. OPEN_EXISTING makes this fail when no free
        /// server instance exists, and Connected then stays false.
        /// </summary>
        private void Connect()
        {                
            ClientWarningManager.get().reportTrace("Connecting to pipeServer. PipeName=" + PipeName);

            server = false;

            handle = CreateFile(PipeName,
                GENERIC_READ | GENERIC_WRITE,
                0,
                IntPtr.Zero,
                OPEN_EXISTING,
                FILE_FLAG_OVERLAPPED,
                IntPtr.Zero);

            //could not create handle - server probably not running
            if (handle.IsInvalid)
            {
                ClientWarningManager.get().reportError("Failed connecting to pipe server. PipeName=" + PipeName);
                return;
            }

            stream = new FileStream(handle, FileAccess.ReadWrite, BUFFER_SIZE, true);
            Connected = true;

            readThread = new Thread(new ThreadStart(Read));
            readThread.IsBackground = true;
            readThread.Name = "PipeConnect";
            readThread.Start();
 		}

        /// <summary>
        /// Server-side read thread: runs the read loop until the pipe breaks or is closed. It then
        /// frees the handle and stream, unless Stop already did, and removes the client from the
        /// list.
        /// </summary>
        private void Read(object clientObj)
        {
            Client client = (Client)clientObj;
            Read(client.stream);

            // Stop clears these fields under the same lock.
            lock (clients)
            {
                if (client.handle != null && !client.handle.IsClosed)
                {
                    DisconnectNamedPipe(client.handle);
                    client.handle.Close();
                }

                if (client.stream != null)
                    client.stream.Close();

                clients.Remove(client);
            }
        }

        /// <summary>
        /// Client-side read thread: closes the handle and stream once the read loop ends.
        /// </summary>
        private void Read()
        {
            Read(stream);
            if (handle != null)
                handle.Close();

            if (stream != null)
                stream.Close();
        }

        /// <summary>
        /// Blocks on reads until a zero-byte read or an IO or disposed exception. Each read is
        /// decoded as UTF-16 and split into packets at the "&lt;Msg Id=" marker that starts each
        /// serialized packet.
        /// </summary>
        private void Read(FileStream stream)
        {
            // The two spare bytes hold a UTF-16 null after even the largest read.
            byte[] readBuffer = new byte[BUFFER_SIZE + 2];
            // A packet cut off by the end of a read, waiting for the rest.
            string pending = "";

            for (; ; )
            {
                int bytesRead = 0;

                try
                {
                    bytesRead = stream.Read(readBuffer, 0, BUFFER_SIZE);
                    if(bytesRead > 0)
                    {
                        // Example: a 10-byte read sets bytes 10 and 11 to zero and bytesRead
                        // becomes 12, so the decoded string is five characters plus '\0'.
                        readBuffer[bytesRead++] = 0;
                        readBuffer[bytesRead++] = 0; //  double '\0' at the end of buffer, because of xml deserialize function
                    }
                    else
                    {
                        ClientWarningManager.get().reportTrace("Empty read");
                    }
                }
                catch (IOException io)
                {
                    ClientWarningManager.get().reportTrace("MSGPIPE IO Exception: " + io.ToString());
                    break; // pipe was probably broken by other side
                }
                catch (ObjectDisposedException ob)
                {
                    ClientWarningManager.get().reportTrace("MSGPIPE Disposed Exception: " + ob.ToString());
                    break; // pipe was shutdown by our code
                }

                // did we read 0? We'll treat that as an error
                // because it almost certainly is one.
                if (bytesRead == 0)
                {
                    break;
                }

                // With no handler attached, the bytes read are dropped and not kept in pending.
                if (MessageReceived != null)
                {
                    string receivedMessage = pending + Encoding.Unicode.GetString(readBuffer, 0, bytesRead);
                    pending = "";
                    // Splitting removes the marker, so it is put back on each piece before
                    // parsing. Example: <Msg Id="A"/><Msg Id="B" gives the pieces "A"/> and "B".
                    // These are parsed as <Msg Id="A"/> and <Msg Id="B", and the second is kept in
                    // pending.
                    string[] receivedListOfMessages = receivedMessage.Split(new string[] { "<Msg Id=" }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < receivedListOfMessages.Length; i++)
                    {
                        receivedListOfMessages[i] = "<Msg Id=" + receivedListOfMessages[i];
                        PipeMessagePacket packet = PipeMessagePacket.DeserializeMessage(Encoding.Unicode.GetBytes( receivedListOfMessages[i]) );

                        // In byte mode a read can end inside the last packet (or in the marker after
                        // it), which then does not parse. It is read on with the next read.
                        if (packet == null && i == receivedListOfMessages.Length - 1)
                            pending = receivedListOfMessages[i].TrimEnd('\0');
                        // The client argument is always null here, even in server mode. Stop can
                        // clear the handler at any time.
                        else if (packet != null)
                            MessageReceived?.Invoke(this, null, packet);
                        else
                            ClientWarningManager.get().reportError("Error parsing message" + Environment.NewLine + receivedMessage);
                    }
                }
            }
        }

        /// <summary>
        /// AckNackId names the packet being acknowledged; soundLength, when given, is sent as its
        /// decimal text.
        /// </summary>
        public void SendAck(string id, Int64? soundLength = null)
        {
            PipeMessagePacket packet = new PipeMessagePacket();
            packet.Id = "Ack";
            packet.AckNackId = id;
            packet.Revision = "0";

            if(soundLength.HasValue)
            {
                packet.SoundLength = soundLength.ToString();
            }

            SendMessage(packet);
        }

        public void SendNack(string id, string errMsg)
        {
            PipeMessagePacket packet = new PipeMessagePacket();
            packet.Id = "Nack";
            packet.AckNackId = id;
            packet.Error = errMsg;
            packet.Revision = "0";

            SendMessage(packet);
        }

        public void SendError(string error)
        {
            PipeMessagePacket packet = new PipeMessagePacket();
            packet.Id = "Error";
            packet.Revision = "0";
            packet.Error = error;

            SendMessage(packet);
        }

        public void SendLinkStatus(LinkStatusLink link, LinkStatusStatus status)
        {
            PipeMessagePacket packet = new PipeMessagePacket();
            packet.Id = "LinkStatus";
            packet.Revision = "0";
            // Any link other than ManikinLinkBoxChannel is sent as "ManikinChannel", and any
            // status other than Online as "Offline".
            packet.Link = link == LinkStatusLink.ManikinLinkBoxChannel ? "ManikinLinkBoxChannel" : "ManikinChannel";
            packet.Status = status == LinkStatusStatus.Online ? "Online" : "Offline";
            SendMessage(packet);
        }

        /// <summary>
        /// Server mode sends to every listed client; client mode sends to the server only when
        /// Connected. Any exception, including one from a broken pipe, is traced and not rethrown,
        /// so callers get no failure signal.
        /// </summary>
        public void SendMessage(PipeMessagePacket packet)
        {
            ClientWarningManager.get().reportTrace("VcaPipe::Send: " + packet.Id + " " + (packet.Id == "CAI_State" ? packet.Value : ""));
            try
            {
                if (server)
                {
                    SendMessageToClients(packet.SerializePacket());
                }
                else if (Connected)
                {
                    SendMessageToServer(packet.SerializePacket());
                }
            }
            catch(Exception e)
            {
                ClientWarningManager.get().reportTrace(e.ToString());
            }
        }

        /// <summary>
        /// All writes happen under the clients lock, so read threads and Stop cannot close a stream
        /// during the loop. An exception on one client ends the loop, and later clients in the list
        /// do not get this message.
        /// </summary>
        private void SendMessageToClients(byte[] message)
        {
            lock (clients)
            {
                foreach (Client client in clients)
                {
                    client.stream.Write(message, 0, message.Length);
                    client.stream.Flush();
                }
            }
        }

        /// <summary>
        /// Used only after Connect has set stream.
        /// </summary>
        private void SendMessageToServer(byte[] message)
        {
            stream.Write(message, 0, message.Length);
            stream.Flush();
        }

        /// <summary>
        /// Clears running and the handler first, then closes every client's handle and stream under
        /// the lock. A later Read on a closed stream throws ObjectDisposedException, which ends
        /// that thread's loop. The listen loop sees running only at its top.
        /// </summary>
        internal void Stop()
        {
            ClientWarningManager.get().reportTrace("Stopping pipe server. PipeName=" + PipeName);
            running = false;
            MessageReceived = null;

            lock (clients)
            {
                foreach (Client c in clients)
                {
                    if (c == null)
                        continue;

                    if (c.handle != null && !c.handle.IsClosed)
                    {
                        DisconnectNamedPipe(c.handle);
                        c.handle.Close();
                        c.handle = null;
                    }

                    if (c.stream != null)
                    {
                        c.stream.Close();
                        c.stream = null;
                    }
                }
            }
        }

        /// <summary>
        /// P/Invoke declarations for the Win32 pipe calls; SetLastError lets
        /// Marshal.GetLastWin32Error read the error after ConnectNamedPipe.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern SafeFileHandle CreateNamedPipe(String pipeName, UInt32 dwOpenMode, UInt32 dwPipeMode, UInt32 nMaxInstances, UInt32 nOutBufferSize, UInt32 nInBufferSize, UInt32 nDefaultTimeOut, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern Int32 ConnectNamedPipe(SafeFileHandle hNamedPipe, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern SafeFileHandle CreateFile(String pipeName, UInt32 dwDesiredAccess, UInt32 dwShareMode, IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, IntPtr hTemplate);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool DisconnectNamedPipe(SafeFileHandle hNamedPipe);
    }
}
