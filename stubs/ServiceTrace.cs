// Stands in for what a device shows of its outside services (ads, billing, notifications,
// Adjust, sharing): each service stand-in adds a line here, and the host prints the lines.
using System.Collections.Generic;

public static class ServiceTrace
{
	public static readonly List<string> Lines = new List<string>();

	public static void Add(string line)
	{
		Lines.Add(line);
	}
}
