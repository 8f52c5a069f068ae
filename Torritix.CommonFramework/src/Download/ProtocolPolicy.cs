using System.Linq;
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Protocol Policy, used to determine what protocols we use with what part of an application.
    /// </summary>
    [ComVisible(false)]
    public class ProtocolPolicy
    {
        /// <summary>
        /// This one static instance is created lazily and is not guarded by a lock, so two threads
        /// reading it first can each build one.
        /// </summary>
        private static ProtocolPolicy __setting;
        private List<Protocol> _listProtocols;
        private int _retryCount;
        private int _delay;

        /// <summary>
        /// Gets the ProtocolPolicy in singleton manner
        /// </summary>
        public static ProtocolPolicy Setting
        {
            get
            {
                if (__setting == null)
                {
                    __setting = new ProtocolPolicy();
                }

                return __setting;
            }

            // Replacing Setting changes only tokens built afterwards, because Token copies the
            // reference when it is constructed.
            set { __setting = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolPolicy" /> class
        /// </summary>
        public ProtocolPolicy()
        {
            _listProtocols = new List<Protocol>();
            // With no arguments every Protocol value is queued in enum declaration order, so that
            // order becomes the default attempt order.
            foreach (int proto in Enum.GetValues(typeof(Protocol)).Cast<int>().Distinct())
            {
                _listProtocols.Add((Protocol)proto);
            }
            _retryCount = Defaults.DEFAULT_RETRY_COUNT;
            // The delay is stored in milliseconds, while the Delay property reads and writes whole
            // seconds.
            _delay = Defaults.DEFAULT_RETRY_DELAY_SEC * 1000;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolPolicy" /> class
        /// </summary>
        /// <param name="protocol">The Primary protocol to be used with the part</param>
        /// <param name="iRetrycount">Number of retry.</param>
        public ProtocolPolicy(Protocol protocol, int iRetrycount)
        {
            _listProtocols = new List<Protocol>();
            _listProtocols.Add(protocol);
            // Unlike the array constructor, this one keeps a zero or negative retry count as it is
            // given.
            _retryCount = iRetrycount;
            _delay = Defaults.DEFAULT_RETRY_DELAY_SEC * 1000;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolPolicy" /> class
        /// </summary>
        /// <param name="arrProtocols">List of Protocols example: { Protocol.FTP, Protocol.HTTP}</param>
        /// <param name="iRetrycount">Number of retry.</param>
        public ProtocolPolicy(Protocol[] arrProtocols, int iRetrycount)
        {
            _listProtocols = new List<Protocol>();
            if (arrProtocols != null)
            {
                foreach (Protocol protocol in arrProtocols)
                {
                    _listProtocols.Add(protocol);
                }
            }
            else
            {
                // A null array falls back to every protocol, but an empty array leaves the list
                // empty.
                foreach (int proto in Enum.GetValues(typeof(Protocol)).Cast<int>().Distinct())
                {
                    _listProtocols.Add((Protocol)proto);
                }
            }

            // Zero or negative counts are replaced by the default retry count.
            if (iRetrycount > 0)
            {
                _retryCount = iRetrycount;
            }
            else
            {
                _retryCount = Defaults.DEFAULT_RETRY_COUNT;
            }

            _delay = Defaults.DEFAULT_RETRY_DELAY_SEC * 1000;
        }

        /// <summary>
        /// Gets or sets the Protocols being used for a specific component
        /// </summary>
        public Protocol[] Protocols
        {
            get
            {
                // The getter returns a copy, so changing the array does not change the policy.
                Protocol[] protocolArray = new Protocol[_listProtocols.Count];
                _listProtocols.CopyTo(protocolArray);
                return protocolArray;
            }
            set
            {
                // A null value leaves the current list unchanged, while an empty array clears it.
                if (value == null)
                {
                    return;
                }

                _listProtocols.Clear();
                Protocol[] protocolArray = value;
                if (protocolArray.Length <= 0)
                {
                    return;
                }

                foreach (Protocol protocol in protocolArray)
                {
                    _listProtocols.Add(protocol);
                }
            }
        }

        /// <summary>
        /// Gets or sets the retry count for a download.
        /// </summary>
        public int RetryCount
        {
            get { return _retryCount; }
            set { _retryCount = value; }
        }

        /// <summary>
        /// Gets or sets the delay upon each download the delay will increase linearly until the retry count
        /// is reached.
        /// </summary>
        public int Delay
        {
            // Integer division drops any part of a second, so 1500 ms reads back as 1.
            get { return _delay / 1000; }
            set { _delay = value * 1000; }
        }

        /// <summary>
        /// Clone the protocol policy.
        /// </summary>
        /// <returns>The cloned protocol policy.</returns>
        public ProtocolPolicy Clone()
        {
            // Clone first runs the default constructor, which fills every protocol, and then
            // replaces the list with a copy, so later changes to either policy do not affect the
            // other.
            return new ProtocolPolicy
            {
                _listProtocols = new List<Protocol>(_listProtocols),
                _delay = _delay,
                _retryCount = _retryCount
            };
        }

        /// <summary>
        /// Add a protocol to the back of the queue
        /// </summary>
        /// <param name="protocol">The protocol to add</param>
        public void AddProtocol(Protocol protocol)
        {
            _listProtocols.Add(protocol);
        }

        /// <summary>
        /// Insert a protocol into the queue
        /// </summary>
        /// <param name="index">The index to insert the protocol</param>
        /// <param name="protocol">The protocol being inserted</param>
        public void InsertProtocol(int index, Protocol protocol)
        {
            // Index may equal Count, which appends; an index out of range is ignored without an
            // error.
            if (index >= 0 && index <= _listProtocols.Count)
            {
                _listProtocols.Insert(index, protocol);
            }
        }

        /// <summary>
        /// Remove a protocol at a specific index
        /// </summary>
        /// <param name="index">The index of the protocol being removed</param>
        public void RemoveProtocol(int index)
        {
            // An index out of range is ignored without an error.
            if (index >= 0 && index < _listProtocols.Count)
            {
                _listProtocols.RemoveAt(index);
            }
        }

        /// <summary>
        /// Remove a protocol from the queue
        /// </summary>
        /// <param name="protocol">The protocol being removed</param>
        public void RemoveProtocol(Protocol protocol)
        {
            // Only the first matching entry is removed when a protocol appears more than once.
            _listProtocols.Remove(protocol);
        }

        /// <summary>
        /// Clears protocol policy
        /// </summary>
        public void ClearPolicy()
        {
            _listProtocols.Clear();
        }

        /// <summary>
        /// Set the protocol policy based on the source location
        /// </summary>
        /// <param name="isSourceLocationTorritix">Flag to check if source is Torritix</param>
        public static void Setup(bool isSourceLocationTorritix)
        {
            // When the flag is true the current Setting, even a replaced one, is kept as it is.
            if (!isSourceLocationTorritix)
            {
                ProtocolPolicy.Setting = new ProtocolPolicy();
            }
        }
    }
}
