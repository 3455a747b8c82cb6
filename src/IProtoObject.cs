/// <summary>
/// Contract for objects that write themselves to a stream and read themselves back from a stream or
/// a byte range.
/// </summary>
public interface IProtoObject{
  void WriteTo(System.IO.Stream stream);
  void ReadFrom(System.IO.Stream stream);
  void ReadFrom(byte[] bytes, int index, int count);

}
