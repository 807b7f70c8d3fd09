using UnityEngine;

/// <summary>
/// Interface for quantizing classes implementations.
/// </summary>
public interface IQuantizer
{
	/// <summary>
	/// Gets a value indicating whether use color32.
	/// </summary>
	/// <value><c>true</c> if color32 is used for the quantizaing; otherwise, <c>false</c>.</value>
	bool UseColor32{ get; }

	/// <summary>
	/// Perform the quantizing based on given colors.
	/// </summary>
	/// <param name="colors">Image colors, this is used for the colors histogram creating.</param>
	void Train(Color[] colors);

	/// <summary>
	/// Perform the quantizing based on given colors.
	/// </summary>
	/// <param name="colors">Image colors, this is used for the colors histogram creating.</param>
	void Train(Color32[] colors);

	/// <summary>
	/// Gets the generated palette.
	/// </summary>
	/// <value>The generated palette.</value>
	Color[] Palette { get; }
}
