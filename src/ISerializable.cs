/*
 * Contract for types that read and write themselves through binary streams.
 */
using System.IO;

public interface ISerializable
{
    void ReadFrom(BinaryReader input);

    void WriteTo(BinaryWriter output);
}
