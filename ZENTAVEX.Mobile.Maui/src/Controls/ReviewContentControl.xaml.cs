/*
 * Frame control whose review content is a two-way bindable property generated from the annotated
 * field.
 */
using Maui.BindableProperty.Generator.Core;
using ZENTAVEX.Mobile.Maui.Models;

namespace ZENTAVEX.Mobile.Maui.Controls;

public partial class ReviewContentControl : Frame
{
	[AutoBindable(DefaultBindingMode = nameof(BindingMode.TwoWay))]
	private readonly ReviewContent reviewContent;

	public ReviewContentControl()
	{
		InitializeComponent();
	}
}
