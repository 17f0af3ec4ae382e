/*
 * MediatR request pairing Usuario and Senha, answered with Result<string>.
 */
using MediatR;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class LoginAdminCommand : IRequest<Result<string>>
{
    public string? Usuario { get; set; }
    public string? Senha { get; set; }
}
