/*
 * Decodes raw byte replies into typed fields by reading each value at a fixed byte offset with
 * BitConverter. Each constructor takes the whole reply buffer and reads a status word at offset 12
 * before the payload fields after it. Text is decoded as UTF-8, and fixed-size text fields are cut
 * at the first NUL, because Trim removes whitespace but not NUL padding.
 */
using System;
using System.Text;

namespace RalvaVik.DataAccess.MeData
{
  public class RemoteAccessStatus
  {
    public enum AMT_NETWORK_CONNECTION
    {
      DIRECT = 0x00,
      VPN = 0x01,
      OUTSIDE_ENTERPRISE = 0x02,
      UNKNOWN = 0x03
    }
    public enum REMOTE_ACCESS_CONNECTION_STATUS
    {
      NOT_CONNECTED = 0x00,
      CONNECTING = 0x01,
      CONNECTED = 0x02,
      ERROR = 0x2710
    }
    public enum REMOTE_ACCESS_CONNECTION_TRIGGER
    {
      USER_INITIATED = 0x00,
      TRIGGER_ALERT = 0x01,
      TRIGGER_PERIODIC = 0x02,
      TRIGGER_PROVISIONING = 0x03
    }

    public HeciWrapper.AMTSTATUS MeStatus;
    public REMOTE_ACCESS_CONNECTION_STATUS Status;
    public REMOTE_ACCESS_CONNECTION_TRIGGER Trigger;
    public AMT_NETWORK_CONNECTION Connection = AMT_NETWORK_CONNECTION.UNKNOWN;
    public string MpsHostname;

    public RemoteAccessStatus(byte[] buffer)
    {
      MeStatus = (HeciWrapper.AMTSTATUS)BitConverter.ToInt32(buffer, 12);
      // On a nonzero status the payload is skipped: Connection stays UNKNOWN, Status and Trigger
      // keep their zero values NOT_CONNECTED and USER_INITIATED, and MpsHostname stays null.
      if(MeStatus == 0)
      {
        Connection = (AMT_NETWORK_CONNECTION)BitConverter.ToInt32(buffer, 16);
        Status = (REMOTE_ACCESS_CONNECTION_STATUS)BitConverter.ToInt32(buffer, 20);
        Trigger = (REMOTE_ACCESS_CONNECTION_TRIGGER)BitConverter.ToInt32(buffer, 24);
        ushort hostnlength = BitConverter.ToUInt16(buffer, 28);
        // The buffer needs 30 + hostnlength bytes or GetString throws; a zero length leaves
        // MpsHostname null rather than empty.
        if (hostnlength > 0)
        {
          MpsHostname = Encoding.UTF8.GetString(buffer, 30, (int)hostnlength).Trim();
        }
      }
    }
  }

  public class EnrollementState
  {
    public enum ENROLLMENT_STATE
    {
      ENROLLMENT_STATE_UNENROLLED = 0x00000000,
      ENROLLMENT_STATE_ENROLLMENT_PENDING,
      ENROLLMENT_STATE_UNENROLLMENT_PENDING,
      ENROLLMENT_STATE_ENROLLED,
      ENROLLMENT_STATE_ERROR = 0x2710
    }
    public uint MeStatus;
    public ENROLLMENT_STATE EnrollementStatus;
    public string MspName;
    
    public EnrollementState(byte[] buffer)
    {
      MeStatus = (uint)BitConverter.ToInt32(buffer, 12);
      EnrollementStatus = (ENROLLMENT_STATE)BitConverter.ToInt32(buffer, 16);
      // The name is a fixed 33-byte field, so bytes 20 through 52 must exist.
      MspName = Encoding.UTF8.GetString(buffer, 20, 33).Trim();
      // For a field holding "abc" followed by 30 NULs, this cut yields "abc".
      int trimIndex = MspName.IndexOf("\0");
      if (trimIndex >= 0)
      {
        MspName = MspName.Substring(0, trimIndex);
      }

    }

  }

  public class MspProfile
  {
    public UInt32 Handle;
    public UInt32 MeStatus;
    public string FriendlyName;
    public UInt16 Port;
    public UInt32 InactivityTimeout;
    public string GatewayFqdn;
    public MspProfile(byte[] buffer)
    {
      MeStatus = (uint)BitConverter.ToInt32(buffer, 12);
      FriendlyName = Encoding.UTF8.GetString(buffer, 16, 33).Trim();
      int trimIndex = FriendlyName.IndexOf("\0");
      if (trimIndex >= 0)
      {
        FriendlyName = FriendlyName.Substring(0, trimIndex);
      }
      // These fields follow directly after the 33-byte name at offsets 16 to 48, with no alignment
      // padding.
      Port = (ushort)BitConverter.ToInt16(buffer, 49);
      InactivityTimeout = (uint)BitConverter.ToInt32(buffer, 51);
      UInt16 GatewayFqdnLength = (ushort)BitConverter.ToInt16(buffer, 55);
      // This text's length comes from the buffer, so it must hold 57 + GatewayFqdnLength bytes.
      GatewayFqdn = Encoding.UTF8.GetString(buffer, 57, GatewayFqdnLength).Trim();
      trimIndex = GatewayFqdn.IndexOf("\0");
      if (trimIndex >= 0)
      {
        GatewayFqdn = GatewayFqdn.Substring(0, trimIndex);
      }

    }

  }



}
