internal sealed partial class ByteBuffer2 : IByteStream, System.IDisposable {
   
   /// <summary>
   /// Holds the stored bytes in encoded form, and position is part of the encoding: reads decode
   /// with DecodeByte and writes encode with EncodeByte, both given the byte's index.
   /// </summary>
   private System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
   
   public ByteBuffer2() {
   }
   
   public int GetBufferLength() {
      return this.bytes.Count;
   }
   
   public void Flush() {
      this.bytes.Clear();
   }
   
   public IByteStream CreateNew() {
      return new ByteBuffer2();
   }
   
   /// <summary>
   /// The list is set to null after clearing, so any later call on this buffer throws
   /// NullReferenceException.
   /// </summary>
   public void Dispose() {
      this.Flush();
      this.bytes = null;
   }
   
   public void ReadByteAt(int index, out byte value) {
      value = this.DecodeByte(this.bytes[index], index);
   }
   
   public void WriteByteAt(int index, ref byte value) {
      int count = this.bytes.Count;
      // Writing past the end pads the gap: with 2 stored bytes and index 4, encoded zeros go to
      // positions 2 and 3, then the value is appended at 4.
      while (true) {
         if (count > index) {
            this.bytes[index] = this.EncodeByte(value, index);
            return;
         }
         if (count == index) {
            this.bytes.Add(this.EncodeByte(value, count));
            return;
         }
         this.bytes.Add(this.EncodeByte(0, count));
         count++;
      }
   }
}
