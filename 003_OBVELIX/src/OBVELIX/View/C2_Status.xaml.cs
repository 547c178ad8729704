/*
 * Shows a status screen with a portrait and a landscape layout, picking one by the allocated size,
 * and runs two power-arrow image animations only while the screen is shown and awake. The
 * constructor builds the parts and hooks four lifecycle events. The displayed and resume handlers
 * start both animation loops and then refresh the image sources. The display-ended and sleep
 * handlers stop the loops.
 */
using System;
using OBVELIX.Common;
using OBVELIX.Model;
using OBVELIX.ViewModel;
using OBVELIX.View.CustomParts;
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomView;

namespace OBVELIX.View;

public partial class C2_Status : CustomViewContentBody
{
	// The named parts that InitializeComponent (C2_Status.xaml.sg.cs) builds and assigns.
	private Grid VerticalLayout, HorizontalLayout;
	private AbsoluteLayout VerticalAbsoluteLayout, HorizontalAbsoluteLayout;
	private StackLayout GridVoltLabel, GridVoltLabel2, GridCurrentLabel, GridCurrentLabel2;
	private CPSKImageView powerArrowCPImage, powerArrowCPImage2;

	public C2_Status()
	{
		InitializeComponent();

		// Shows the four grid voltage and current stacks. This must come after
		// InitializeComponent, which assigns these fields.
		GridVoltLabel.IsVisible = true;
		GridVoltLabel2.IsVisible = true;
		GridCurrentLabel.IsVisible = true;
		GridCurrentLabel2.IsVisible = true;

		this.ContentBodyDisplayed		+= Status_ContentBodyDisplayed;
		this.ContentBodyDisplayEnded 	+= Status_ContentBodyDisplayEnded;
		this.ContentBodySleep			+= Status_ContentBodySleep;
		this.ContentBodyResume			+= Status_ContentBodyResume;
	}


	private void Status_ContentBodyDisplayed(object sender, EventArgs e)
	{
		Log.dlog(false, "[ArrowAnime] Status_ContentBodyDisplayed start");

		this.powerArrowCPImage.AnimatedDrawLoopStart();
		this.powerArrowCPImage2.AnimatedDrawLoopStart();
		this.ImageSourceRefresh();

		Log.dlog(false, "[ArrowAnime] Status_ContentBodyDisplayed end");
	}


	private void Status_ContentBodyDisplayEnded(object sender, EventArgs e)
	{
		Log.dlog(false, "[ArrowAnime] Status_ContentBodyDisplayEnded start");

		this.powerArrowCPImage.AnimatedDrawLoopStop();
		this.powerArrowCPImage2.AnimatedDrawLoopStop();

		Log.dlog(false, "[ArrowAnime] Status_ContentBodyDisplayEnded end");
	}


	private void Status_ContentBodySleep(object sender, EventArgs e)
	{
		Log.dlog(false, "[ArrowAnime] Status_ContentBodySleep start");

		this.powerArrowCPImage.AnimatedDrawLoopStop();
		this.powerArrowCPImage2.AnimatedDrawLoopStop();

		Log.dlog(false, "[ArrowAnime] Status_ContentBodySleep end");
	}

	private void Status_ContentBodyResume(object sender, EventArgs e)
	{
		Log.dlog(false, "[ArrowAnime] Status_ContentBodyResume start");

		// Repeats the displayed handler's steps, so after sleep the arrows restart and refresh
		// just as on first display.
		this.powerArrowCPImage.AnimatedDrawLoopStart();
		this.powerArrowCPImage2.AnimatedDrawLoopStart();
		this.ImageSourceRefresh();

		Log.dlog(false, "[ArrowAnime] Status_ContentBodyResume end");
	}

	private void ImageSourceRefresh()
	{

		// The null-conditional calls make the refresh do nothing for an image that is not
		// assigned.
		this.powerArrowCPImage?.ImageSourceRefresh();
		this.powerArrowCPImage2?.ImageSourceRefresh();

	}

	// 画面で回転が行われた場合呼ばれる
	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);

		// A square size counts as portrait: for example, 500 by 500 fails this test, so
		// VerticalLayout is shown.
		if(width > height)
		{
			// 横向き
			if (VerticalLayout != null && HorizontalLayout != null)
			{
				HorizontalLayout.IsVisible = true;
				VerticalLayout.IsVisible = false;
			}
		}
		else
		{
			// 縦向き
			if (VerticalLayout != null && HorizontalLayout != null)
			{
				HorizontalLayout.IsVisible = false;
				VerticalLayout.IsVisible = true;
			}
		}
		// A width or height of -1 means no real size yet, so both absolute layouts appear only
		// once a real size arrives. Nothing here hides them again.
		if (VerticalAbsoluteLayout != null && HorizontalAbsoluteLayout != null && width != -1 && height != -1)
		{
			VerticalAbsoluteLayout.IsVisible = true;
			HorizontalAbsoluteLayout.IsVisible = true;
		}
	}
}
