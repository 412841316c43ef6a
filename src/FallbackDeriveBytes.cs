/*
 * Derives key bytes with Rfc2898DeriveBytes and switches to ManagedDeriveBytes once that throws.
 * The failure is kept in a static flag shared by every instance. After one failure, later
 * constructions and GetBytes calls go straight to ManagedDeriveBytes.
 */
using System;
using System.Security.Cryptography;
using System.Threading;

sealed class FallbackDeriveBytes : DeriveBytes {
    private static Boolean s_ExceptionOccured;
    private DeriveBytes m_Impl;
    private readonly Byte[] m_Password;
    private readonly Byte[] m_Salt;
    private readonly Int32 m_IterationCount;

    public FallbackDeriveBytes(Byte[] password, Byte[] salt, Int32 iterations) {
        m_Password = password;
        m_Salt = salt;
        m_IterationCount = iterations;

        if (!Volatile.Read(ref s_ExceptionOccured)) {
            try {
                m_Impl = new Rfc2898DeriveBytes(password, salt, iterations);
            } catch { // Catch Exception Only
                Volatile.Write(ref s_ExceptionOccured, true);
            }
        }

        if (m_Impl is null) {
            m_Impl = new ManagedDeriveBytes(password, salt, iterations);
        }
    }

    public override Byte[] GetBytes(Int32 cb) {
        Byte[] buf = null;

        if (!Volatile.Read(ref s_ExceptionOccured)) {
            try {
                Byte[] result = m_Impl.GetBytes(cb);
                buf = result;
            } catch { // Catch Exception Only
                Volatile.Write(ref s_ExceptionOccured, true);
            }
        }

        // Reached after a failure here or in any other instance. Unless m_Impl is already a
        // ManagedDeriveBytes, it is replaced by a new one built from the stored password, salt and
        // iteration count.
        if (buf is null) {
            if (!(m_Impl is ManagedDeriveBytes)) {
                m_Impl = new ManagedDeriveBytes(m_Password, m_Salt, m_IterationCount);
            }
            buf = m_Impl.GetBytes(cb);
        }

        return buf;
    }

    public override void Reset() {
        throw new NotSupportedException();
    }
}
