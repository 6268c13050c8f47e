using AutoMapper;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Media;
using Nop.Core.Domain.Orders;
using Nop.Core.Infrastructure;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Catalog;
using Nop.Services.Directory;

namespace Nop.Plugin.TeldeRio.Infrastructure.Mapper;

public class ReverseMapperConfiguration : AutoMapper.Profile
{
    public ReverseMapperConfiguration()
    {
        CreateOrderItemMap();
        CreatePictureMap();
    }

    private void CreateOrderItemMap()
    {
        CreateMap<OrderItemViewModel, OrderItem>()
            .ForMember(dst => dst.PriceInclTax,
                o =>
                    o.MapFrom(src => src.Amount)
            )
            .ForMember(m => m.PriceInclTax, o => o.MapFrom(src => src.Amount))
            .ForMember(m => m.UnitPriceExclTax, o => o.MapFrom(src => src.Price - src.Tax))
            .ForMember(m => m.UnitPriceInclTax, o => o.MapFrom(src => src.Price))
            .ForMember(m => m.PriceExclTax, o => o.MapFrom(src => src.Amount - src.Tax))
            .ForMember(m => m.PriceIncludesTax, o => o.MapFrom(src => src.Tax != 0))
            .ForMember(m => m.ProductCost, o => o.MapFrom(src => 0))
            .ForMember(m => m.AttributesXml, o => o.MapFrom(
                (src, dest, member, context) =>
                {
                    //handle axes
                    if (src.Axes != null)
                    {
                        var productAttributeAxesParser = EngineContext.Current.Resolve<IProductAttributeAxesParser>();
                        dest.AttributesXml = productAttributeAxesParser?.GetAttributesXmlForAxesAsync(src.Axes).Result;
                        if (dest.AttributesXml == null)
                        {
                            dest.AttributesXml = "<Attributes></Attributes>";
                        }
                    }
                    return dest.AttributesXml;
                }));
    }

    private void CreatePictureMap()
    {
        CreateMap<Picture, PictureViewModel>()
            .ForMember(m => m.IsDefault, o => o.MapFrom(src => src.IsDefaultPicture));

        CreateMap<PictureViewModel, Picture>()
            .ForMember(m => m.IsDefaultPicture, o => o.MapFrom(src => src.IsDefault));
    }
}
